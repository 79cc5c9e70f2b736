// Stand-in for DOTween's DG.Tweening.DOTweenModuleSprite: SpriteRenderer.DOFade.
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTweenModuleSprite
	{
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return new TweenerCore<float>(target, () => target.color.a, a =>
			{
				Color c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration, Lerp.single);
		}
	}
}
