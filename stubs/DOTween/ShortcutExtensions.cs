// Stand-in for DOTween's DG.Tweening.ShortcutExtensions: the Transform tweens the callers use (move, scale, punch, jump).
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector3>(target, () => target.position, x => target.position = x, endValue, duration,
				(a, b, f) => Shake.snap(Lerp.vector3(a, b, f), snapping));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3>(target, () => target.localScale, x => target.localScale = x, endValue, duration, Lerp.vector3);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>Swings localScale around its start by punch, vibrato times, and ends where it started.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			return punchTween(target, () => target.localScale, x => target.localScale = x, punch, duration, vibrato, elasticity, false);
		}

		/// <summary>Swings localPosition around its start by punch, vibrato times, and ends where it started.</summary>
		public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
		{
			return punchTween(target, () => target.localPosition, x => target.localPosition = x, punch, duration, vibrato, elasticity, snapping);
		}

		/// <summary>Moves position to endValue along numJumps arcs of height jumpPower.</summary>
		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			int jumps = Math.Max(1, numJumps);
			TweenerCore<Vector3> move = new TweenerCore<Vector3>(target, () => target.position, x => target.position = x, endValue, duration, (a, b, f) =>
			{
				Vector3 p = Lerp.vector3(a, b, f);
				float g = f >= 1f ? 0f : f * jumps - (float)Math.Floor(f * jumps);
				return Shake.snap(new Vector3(p.x, p.y + jumpPower * 4f * g * (1f - g), p.z), snapping);
			});
			move.ease = Ease.Linear;
			Sequence s = new Sequence();
			s.target = target;
			s.append(move);
			return s;
		}

		private static Tweener punchTween(Transform p_target, DOGetter<Vector3> p_getter, DOSetter<Vector3> p_setter, Vector3 p_punch, float p_duration, int p_vibrato, float p_elasticity, bool p_snapping)
		{
			TweenerCore<Vector3> t = new TweenerCore<Vector3>(p_target, p_getter, p_setter, p_punch, p_duration, (a, b, f) =>
			{
				float k = Shake.punch(f, p_vibrato, p_elasticity);
				return Shake.snap(new Vector3(a.x + b.x * k, a.y + b.y * k, a.z + b.z * k), p_snapping);
			});
			t.ease = Ease.Linear;
			return t;
		}
	}

	/// <summary>Shapes of the punch and shake tweens (approximations of DOTween's).</summary>
	internal static class Shake
	{
		/// <summary>Damped swing: 1 at the first peak, back to 0 at f = 1; backswings are scaled by elasticity.</summary>
		internal static float punch(float f, int p_vibrato, float p_elasticity)
		{
			if (f <= 0f || f >= 1f) return 0f;
			float swing = (float)Math.Sin(f * Math.Max(1, p_vibrato) * Math.PI) * (1f - f);
			return swing < 0f ? swing * Math.Clamp(p_elasticity, 0f, 1f) : swing;
		}

		/// <summary>Random offsets that change vibrato times a second, shrinking when fadeOut, ending at 0.</summary>
		internal static Func<Vector2, Vector2, float, Vector2> offsets(Vector2 p_strength, bool p_randomDirection, float p_duration, int p_vibrato, float p_randomness, bool p_snapping, bool p_fadeOut)
		{
			// Each shake draws its offsets from a new, time-seeded System.Random, so
			// UnityEngine.Random.InitState has no effect on them, unlike DOTween, which takes its
			// shake angles from UnityEngine.Random.
			System.Random random = new System.Random();
			int count = Math.Max(2, (int)(p_vibrato * p_duration));
			Vector2[] points = new Vector2[count];
			double angle = random.NextDouble() * 360.0;
			for (int i = 0; i < count - 1; i++)
			{
				float scale = p_fadeOut ? 1f - (float)i / count : 1f;
				double jitter = (random.NextDouble() - 0.5) * p_randomness * Math.PI / 180.0;
				if (p_randomDirection)
				{
					double a = (angle + 180.0 * i) * Math.PI / 180.0 + jitter;
					points[i] = new Vector2((float)Math.Cos(a) * p_strength.x * scale, (float)Math.Sin(a) * p_strength.y * scale);
				}
				else
				{
					float sign = i % 2 == 0 ? 1f : -1f;
					float c = (float)Math.Cos(jitter), s = (float)Math.Sin(jitter);
					float x = p_strength.x * sign * scale, y = p_strength.y * sign * scale;
					points[i] = new Vector2(x * c - y * s, x * s + y * c);
				}
			}
			points[count - 1] = new Vector2(0f, 0f);
			return (start, unused, f) =>
			{
				float pos = Math.Clamp(f, 0f, 1f) * count;
				int k = Math.Min(count - 1, (int)pos);
				Vector2 from = k == 0 ? new Vector2(0f, 0f) : points[k - 1];
				Vector2 o = Lerp.vector2(from, points[k], f >= 1f ? 1f : pos - k);
				return snap(new Vector2(start.x + o.x, start.y + o.y), p_snapping);
			};
		}

		internal static Vector2 snap(Vector2 v, bool p_snapping)
		{
			return p_snapping ? new Vector2(Lerp.snap(v.x, true), Lerp.snap(v.y, true)) : v;
		}

		internal static Vector3 snap(Vector3 v, bool p_snapping)
		{
			return p_snapping ? new Vector3(Lerp.snap(v.x, true), Lerp.snap(v.y, true), Lerp.snap(v.z, true)) : v;
		}
	}
}
