// Stand-in for DOTween's DG.Tweening.DOTween, DOVirtual, the getter/setter/callback delegates and the Ease and LoopType enums.
using System;

namespace DG.Tweening
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
	public delegate void TweenCallback();

	/// <summary>Eases the callers use, plus OutQuad (DOTween's default for tweeners).</summary>
	public enum Ease { Linear, OutQuad, InCubic, InBack, OutBack, InOutBack, OutBounce, Flash }

	public enum LoopType { Restart, Yoyo }

	public static class DOTween
	{
		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return new TweenerCore<int>(null, getter, setter, endValue, duration, Lerp.integer);
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float>(null, getter, setter, endValue, duration, Lerp.single);
		}

		/// <summary>Kills every running tween whose target is targetOrId; returns how many.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			return TweenManager.killTarget(targetOrId, complete);
		}
	}

	public static class DOVirtual
	{
		/// <summary>Calls callback once after delay seconds (a sequence holding only that interval).</summary>
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Sequence s = new Sequence();
			s.appendInterval(delay);
			s.onComplete = callback;
			return s;
		}
	}

	/// <summary>Ease curves: the usual Penner equations; Flash is approximated as Linear.</summary>
	internal static class Easing
	{
		private const float BACK = 1.70158f;

		internal static float evaluate(Ease p_ease, float t)
		{
			switch (p_ease)
			{
				case Ease.Linear:
				case Ease.Flash:
					return t;
				case Ease.InCubic:
					return t * t * t;
				case Ease.InBack:
					return t * t * ((BACK + 1) * t - BACK);
				case Ease.OutBack:
					t -= 1;
					return t * t * ((BACK + 1) * t + BACK) + 1;
				case Ease.InOutBack:
				{
					float s = BACK * 1.525f;
					t *= 2;
					if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
					t -= 2;
					return 0.5f * (t * t * ((s + 1) * t + s) + 2);
				}
				case Ease.OutBounce:
					if (t < 1 / 2.75f) return 7.5625f * t * t;
					if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				default: // OutQuad
					return -t * (t - 2);
			}
		}
	}
}
