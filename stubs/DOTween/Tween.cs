// Stand-in for DOTween's DG.Tweening.Tween, Tweener and Sequence, and its tween manager: tweens advance once per frame on UnityEngine.Engine.tick.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public abstract class Tween
	{
		/// <summary>Slack for float time sums (60 frames of 1/60 s make a full second).</summary>
		internal const float EPSILON = 0.0001f;

		internal object target;
		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onStart, onUpdate, onComplete, onKill;
		internal Sequence parent;
		internal bool active = true;
		/// <summary>False while paused: the tween manager does not advance it.</summary>
		internal bool playing = true;
		internal bool started;
		private bool m_completeFired;
		private float m_position;
		private int m_loop = -1;

		internal Tween()
		{
			TweenManager.add(this);
		}

		/// <summary>Loops played: -1 is infinite, except inside a sequence (played once, as DOTween does).</summary>
		internal int effectiveLoops
		{
			get { return loops < 0 ? (parent != null ? 1 : -1) : Math.Max(1, loops); }
		}

		/// <summary>Delay plus every loop; infinite for infinite loops.</summary>
		internal float fullDuration
		{
			get { int n = effectiveLoops; return n < 0 ? float.PositiveInfinity : delay + duration * n; }
		}

		internal bool targetDestroyed
		{
			get { return target is UnityEngine.Object o && o == null; }
		}

		internal void update(float p_deltaTime)
		{
			goTo(m_position + p_deltaTime);
		}

		/// <summary>Puts the tween at p_time seconds from its creation (delay included), firing the callbacks crossed.</summary>
		internal void goTo(float p_time)
		{
			if (!active) return;
			if (targetDestroyed)
			{
				// Unity's DOTween warns and kills a tween whose target was destroyed; this one does it quietly.
				if (parent == null) kill(false);
				return;
			}
			m_position = p_time;
			if (p_time < delay - EPSILON && !started) return;
			if (!started)
			{
				started = true;
				startup();
				onStart?.Invoke();
				if (!active) return;
			}
			float t = Math.Max(0f, p_time - delay);
			int n = effectiveLoops;
			bool end = duration <= 0f || (n >= 0 && t >= duration * n - EPSILON);
			int loop;
			float local;
			if (end)
			{
				loop = Math.Max(0, n - 1);
				local = duration;
			}
			else
			{
				loop = (int)(t / duration);
				local = t - loop * duration;
			}
			float f = duration > 0f ? local / duration : 1f;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1f - f;
			bool newLoop = loop != m_loop;
			m_loop = loop;
			apply(Easing.evaluate(ease, f), newLoop);
			if (!active) return;
			onUpdate?.Invoke();
			if (!end)
			{
				m_completeFired = false;
				return;
			}
			if (m_completeFired) return;
			m_completeFired = true;
			onComplete?.Invoke();
			if (parent == null) kill(false);
		}

		/// <summary>Stops the tween (after sending it to its end when p_complete and its loops are finite).</summary>
		internal void kill(bool p_complete)
		{
			// A tween nested in a sequence is controlled by its sequence only.
			if (!active || parent != null) return;
			if (p_complete && loops >= 0 && !targetDestroyed)
			{
				goTo(fullDuration);
				if (!active) return;
			}
			markKilled();
		}

		internal virtual void markKilled()
		{
			if (!active) return;
			active = false;
			onKill?.Invoke();
		}

		/// <summary>Stops without any callback (Engine.reset).</summary>
		internal virtual void stopSilently()
		{
			active = false;
		}

		/// <summary>Back to the start of the tween (past its delay), keeping the captured start values.</summary>
		internal void rewind()
		{
			m_position = delay;
			m_completeFired = false;
			m_loop = -1;
		}

		/// <summary>Reads the start values when the tween first plays.</summary>
		internal abstract void startup();

		/// <summary>Sets the values for the eased fraction p_f of the current loop.</summary>
		internal abstract void apply(float p_f, bool p_newLoop);
	}

	public abstract class Tweener : Tween
	{
		/// <summary>New start and end values (and duration when positive); the tween starts over from the new start value.</summary>
		public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1);
	}

	/// <summary>A tweener of one value of type T through a getter and a setter.</summary>
	internal sealed class TweenerCore<T> : Tweener
	{
		private readonly DOGetter<T> m_getter;
		private readonly DOSetter<T> m_setter;
		private readonly Func<T, T, float, T> m_evaluate;
		private T m_start;
		private T m_end;
		private bool m_startFixed;

		internal TweenerCore(object p_target, DOGetter<T> p_getter, DOSetter<T> p_setter, T p_end, float p_duration, Func<T, T, float, T> p_evaluate)
		{
			target = p_target;
			m_getter = p_getter;
			m_setter = p_setter;
			m_end = p_end;
			duration = p_duration;
			m_evaluate = p_evaluate;
		}

		internal override void startup()
		{
			if (!m_startFixed) m_start = m_getter();
		}

		internal override void apply(float p_f, bool p_newLoop)
		{
			m_setter(m_evaluate(m_start, m_end, p_f));
		}

		public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1)
		{
			m_start = convert(newStartValue);
			m_end = convert(newEndValue);
			m_startFixed = true;
			if (newDuration > 0) duration = newDuration;
			rewind();
			return this;
		}

		private static T convert(object p_value)
		{
			if (p_value is T value) return value;
			return (T)Convert.ChangeType(p_value, typeof(T));
		}
	}

	/// <summary>A timeline of nested tweens, intervals and callbacks.</summary>
	public sealed class Sequence : Tween
	{
		private sealed class Item
		{
			public float position;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		private readonly List<Item> m_items = new List<Item>();
		private float m_lastPosition;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		internal void insert(float p_position, Tween p_tween)
		{
			m_lastPosition = p_position;
			if (p_tween == null || !p_tween.active || p_tween.parent != null || p_tween == this) return;
			p_tween.parent = this;
			m_items.Add(new Item { position = p_position, tween = p_tween });
			duration = Math.Max(duration, p_position + p_tween.fullDuration);
		}

		internal void append(Tween p_tween)
		{
			insert(duration, p_tween);
		}

		internal void join(Tween p_tween)
		{
			insert(m_lastPosition, p_tween);
		}

		internal void appendInterval(float p_interval)
		{
			m_lastPosition = duration;
			duration += Math.Max(0f, p_interval);
		}

		internal void appendCallback(TweenCallback p_callback)
		{
			m_lastPosition = duration;
			if (p_callback != null) m_items.Add(new Item { position = duration, callback = p_callback });
		}

		internal override void startup()
		{
		}

		internal override void apply(float p_f, bool p_newLoop)
		{
			if (p_newLoop)
			{
				foreach (Item item in m_items) item.fired = false;
			}
			float time = p_f * duration;
			foreach (Item item in m_items.ToArray())
			{
				float local = time - item.position;
				if (item.callback != null)
				{
					if (local >= -EPSILON && !item.fired)
					{
						item.fired = true;
						item.callback();
					}
				}
				else if (local >= -EPSILON || item.tween.started)
				{
					item.tween.goTo(Math.Clamp(local, 0f, item.tween.fullDuration));
				}
				if (!active) return;
			}
		}

		internal override void markKilled()
		{
			if (!active) return;
			base.markKilled();
			foreach (Item item in m_items)
			{
				if (item.tween != null) item.tween.markKilled();
			}
		}

		internal override void stopSilently()
		{
			base.stopSilently();
			foreach (Item item in m_items)
			{
				if (item.tween != null) item.tween.stopSilently();
			}
		}
	}

	/// <summary>Advances every playing top-level tween once per engine frame.</summary>
	internal static class TweenManager
	{
		private static readonly List<Tween> s_tweens = new List<Tween>();
		private static bool s_hooked;

		internal static void add(Tween p_tween)
		{
			if (!s_hooked)
			{
				s_hooked = true;
				UnityEngine.Engine.tick += update;
				UnityEngine.Engine.resetAction += clear;
			}
			s_tweens.Add(p_tween);
		}

		private static void update(float p_deltaTime)
		{
			foreach (Tween tween in s_tweens.ToArray())
			{
				if (tween.active && tween.parent == null && tween.playing) tween.update(p_deltaTime);
			}
			s_tweens.RemoveAll(t => !t.active || t.parent != null);
		}

		/// <summary>Engine.reset (tests): every tween stops, without callbacks.</summary>
		private static void clear()
		{
			foreach (Tween tween in s_tweens) tween.stopSilently();
			s_tweens.Clear();
		}

		internal static int killTarget(object p_target, bool p_complete)
		{
			int count = 0;
			foreach (Tween tween in s_tweens.ToArray())
			{
				if (tween.active && tween.parent == null && p_target != null && Equals(tween.target, p_target))
				{
					tween.kill(p_complete);
					count++;
				}
			}
			return count;
		}
	}

	/// <summary>Unclamped interpolations (Back and Bounce eases overshoot).</summary>
	internal static class Lerp
	{
		internal static float single(float a, float b, float f) { return a + (b - a) * f; }
		internal static int integer(int a, int b, float f) { return (int)Math.Round(a + (b - a) * (double)f); }
		internal static float snap(float p_value, bool p_snapping) { return p_snapping ? (float)Math.Round(p_value) : p_value; }

		internal static UnityEngine.Vector2 vector2(UnityEngine.Vector2 a, UnityEngine.Vector2 b, float f)
		{
			return new UnityEngine.Vector2(single(a.x, b.x, f), single(a.y, b.y, f));
		}

		internal static UnityEngine.Vector3 vector3(UnityEngine.Vector3 a, UnityEngine.Vector3 b, float f)
		{
			return new UnityEngine.Vector3(single(a.x, b.x, f), single(a.y, b.y, f), single(a.z, b.z, f));
		}

		internal static UnityEngine.Color color(UnityEngine.Color a, UnityEngine.Color b, float f)
		{
			return new UnityEngine.Color(single(a.r, b.r, f), single(a.g, b.g, f), single(a.b, b.b, f), single(a.a, b.a, f));
		}
	}
}
