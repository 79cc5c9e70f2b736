using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Map shown between a treasure room and the next room: the marker walks from the room just cleared
/// to the next one and the next room's name is shown. finished is set after TRANSITION_TIME.
/// </summary>
public class TransitionScreen : ZennoMexView
{
	public const float TRANSITION_TIME = 2.0f;
	/// <summary>
	/// Distance on the map between two neighbouring rooms.
	/// </summary>
	public const float ROOM_SPACING = 120.0f;

	/* Inspector Variables */
	public CanvasGroup m_background = null;
	public RectTransform m_marker = null;
	public TextMeshProUGUI m_roomLabel = null;

	/// <summary>
	/// Polled by GameExitRoomState, which closes the view itself afterwards.
	/// </summary>
	public bool finished = false;

	/* Class Variables */
	private float m_timer = 0;

	public override void open()
	{
		finished = false;
		m_timer = 0;

		GameState gameState = m_gameController.gameState;
		// The room index has already moved on when the screen opens; rooms cleared counts the
		// rooms before it, treasure rooms left out.
		string nextRoom = GameSettings.getRoom(gameState.currentRoomIndex);
		m_roomLabel.text = nextRoom != null ? LevelSelectMenu.toRoomName(nextRoom) : string.Empty;

		float from = (gameState.totalRoomsCleared - 1) * ROOM_SPACING;
		float to = gameState.totalRoomsCleared * ROOM_SPACING;
		m_marker.anchoredPosition = new Vector2(from, m_marker.anchoredPosition.y);
		m_marker.DOAnchorPosX(to, TRANSITION_TIME * 0.5f).SetEase(Ease.OutQuad).SetDelay(TRANSITION_TIME * 0.25f);

		m_background.alpha = 0;
		m_background.DOFade(1, TRANSITION_TIME * 0.25f);
	}

	public override void update(float p_delta)
	{
		m_timer += p_delta;
		if (m_timer >= TRANSITION_TIME) {
			finished = true;
		}
	}
}
