// Stand-in for DOTween's DG.Tweening.TweenExtensions (control of a running tween) and TweenSettingsExtensions (settings chained at creation, sequence building).
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		/// <summary>False once the tween was killed or completed.</summary>
		public static bool IsActive(this Tween t)
		{
			return t != null && t.active;
		}

		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null) t.kill(complete);
		}

		/// <summary>Back to the start values; the tween then waits, paused.</summary>
		public static void Rewind(this Tween t, bool includeDelay = true)
		{
			if (t == null || !t.active) return;
			if (t.started) t.goTo(t.delay);
			t.playing = false;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null) t.playing = false;
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null) t.playing = true;
			return t;
		}

		/// <summary>Seconds of one loop, or of all loops (infinite for infinite loops); the delay is not counted.</summary>
		public static float Duration(this Tween t, bool includeLoops = true)
		{
			if (!includeLoops) return t.duration;
			return t.loops < 0 ? float.PositiveInfinity : t.duration * System.Math.Max(1, t.loops);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStart = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.append(t);
			return s;
		}

		public static Sequence Join(this Sequence s, Tween t)
		{
			s.join(t);
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			s.insert(atPosition, t);
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.appendCallback(callback);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.appendInterval(interval);
			return s;
		}
	}
}
