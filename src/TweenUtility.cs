using DG.Tweening;
using UnityEngine;

public static class TweenUtility
{
	/// <summary>
	/// A notification hop that repeats until killed: the rect pops up to p_jumpScale and back over
	/// p_jumpDuration, then rests for p_interval. Killing it completed leaves the rect at scale 1.
	/// </summary>
	public static Sequence DoJumpSequence(RectTransform p_target, float p_jumpDuration, float p_jumpScale, float p_interval)
	{
		p_target.localScale = Vector3.one;
		float half = p_jumpDuration * 0.5f;

		Sequence sequence = DOTween.Sequence();
		sequence.Append(p_target.DOScale(p_jumpScale, half).SetEase(Ease.OutBack));
		sequence.Append(p_target.DOScale(1f, half).SetEase(Ease.InBack));
		sequence.AppendInterval(p_interval);
		sequence.SetLoops(-1, LoopType.Restart);
		return sequence;
	}
}
