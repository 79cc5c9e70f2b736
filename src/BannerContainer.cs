using System.Text;
using DG.Tweening;
using GameDataEditor;
using TMPro;
using UnityEngine;

/// <summary>
/// Banner naming the room the player enters: it drops in, stays a moment and rises out.
/// </summary>
public class BannerContainer : ViewComponent
{
	public const float SHOW_DURATION = 2f;

	public RectTransform m_banner = null;
	public TextMeshProUGUI m_roomLabel = null;

	private Vector2 m_origin = Vector2.zero;
	private Sequence m_sequence = null;

	public override void initialize()
	{
		base.initialize();

		m_origin = m_banner.anchoredPosition;
		m_banner.gameObject.SetActive(false);
	}

	public void playBannerIn(GDERoomData p_room)
	{
		if (m_sequence != null && m_sequence.IsActive()) {
			m_sequence.Kill(false);
		}

		m_roomLabel.text = getRoomName(p_room.Key);

		Vector2 hidden = m_origin + Vector2.up * m_banner.sizeDelta.y;
		m_banner.anchoredPosition = hidden;
		m_banner.gameObject.SetActive(true);

		m_sequence = DOTween.Sequence();
		m_sequence.Append(m_banner.DOAnchorPos(m_origin, 0.5f).SetEase(Ease.OutBack));
		m_sequence.AppendInterval(SHOW_DURATION);
		m_sequence.Append(m_banner.DOAnchorPos(hidden, 0.5f).SetEase(Ease.InBack));
		m_sequence.AppendCallback(()
			=>
			m_banner.gameObject.SetActive(false)
		);
	}

	/// <summary>
	/// Room keys are written in camel case, so "HauntedRoom" is shown as "HAUNTED ROOM".
	/// </summary>
	private string getRoomName(string p_key)
	{
		StringBuilder name = new StringBuilder();
		for (int i = 0; i < p_key.Length; i++) {
			if (i > 0 && char.IsUpper(p_key[i]) && !char.IsUpper(p_key[i - 1])) {
				name.Append(' ');
			}
			name.Append(char.ToUpperInvariant(p_key[i]));
		}
		return name.ToString();
	}
}
