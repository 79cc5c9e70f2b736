// Stand-in for DOTween's DG.Tweening.DOTweenModuleUI: CanvasGroup, Graphic, RectTransform and ScrollRect tweens.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTweenModuleUI
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new TweenerCore<float>(target, () => target.alpha, a => target.alpha = a, endValue, duration, Lerp.single);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return new TweenerCore<float>(target, () => target.color.a, a =>
			{
				Color c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration, Lerp.single);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return new TweenerCore<Color>(target, () => target.color, c => target.color = c, endValue, duration, Lerp.color);
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector2>(target, () => target.anchoredPosition, p => target.anchoredPosition = p, endValue, duration,
				(a, b, f) => Shake.snap(Lerp.vector2(a, b, f), snapping));
		}

		/// <summary>Tweens anchoredPosition.x only; y stays whatever it is.</summary>
		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<float>(target, () => target.anchoredPosition.x, x =>
			{
				Vector2 p = target.anchoredPosition;
				target.anchoredPosition = new Vector2(x, p.y);
			}, endValue, duration, (a, b, f) => Lerp.snap(Lerp.single(a, b, f), snapping));
		}

		/// <summary>Tweens anchoredPosition.y only; x stays whatever it is.</summary>
		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<float>(target, () => target.anchoredPosition.y, y =>
			{
				Vector2 p = target.anchoredPosition;
				target.anchoredPosition = new Vector2(p.x, y);
			}, endValue, duration, (a, b, f) => Lerp.snap(Lerp.single(a, b, f), snapping));
		}

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector2>(target, () => target.sizeDelta, s => target.sizeDelta = s, endValue, duration,
				(a, b, f) => Shake.snap(Lerp.vector2(a, b, f), snapping));
		}

		/// <summary>Shakes anchoredPosition in random directions by up to strength, ending where it started.</summary>
		public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			return shake(target, duration, new Vector2(strength, strength), true, vibrato, randomness, snapping, fadeOut);
		}

		/// <summary>Shakes anchoredPosition back and forth along strength, ending where it started.</summary>
		public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			return shake(target, duration, strength, false, vibrato, randomness, snapping, fadeOut);
		}

		public static Tweener DONormalizedPos(this ScrollRect target, Vector2 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector2>(target, () => target.normalizedPosition, p => target.normalizedPosition = p, endValue, duration,
				(a, b, f) => Shake.snap(Lerp.vector2(a, b, f), snapping));
		}

		private static Tweener shake(RectTransform p_target, float p_duration, Vector2 p_strength, bool p_randomDirection, int p_vibrato, float p_randomness, bool p_snapping, bool p_fadeOut)
		{
			TweenerCore<Vector2> t = new TweenerCore<Vector2>(p_target, () => p_target.anchoredPosition, p => p_target.anchoredPosition = p, p_strength, p_duration,
				Shake.offsets(p_strength, p_randomDirection, p_duration, p_vibrato, p_randomness, p_snapping, p_fadeOut));
			t.ease = Ease.Linear;
			return t;
		}
	}
}
