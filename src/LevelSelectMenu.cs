using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

/// <summary>
/// Room picker of the single room and single boss modes: the arrows cycle through the rooms of a
/// run (treasure rooms left out) and play starts the chosen one. The chosen room goes to
/// GameController.m_startingRoomName; the mode was set before this menu opened.
/// </summary>
public class LevelSelectMenu : ZennoMexView
{
	/// <summary>
	/// Initialised with empty handlers so these events can be raised without a null check.
	/// </summary>
	public event System.Action playAction = () => {};
	public event System.Action backAction = () => {};

	/* Inspector Variables */
	public TextMeshProUGUI m_modeLabel = null;
	public TextMeshProUGUI m_roomLabel = null;

	public Button m_previousRoomButton = null;
	public Button m_nextRoomButton = null;
	public Button m_playButton = null;
	public Button m_backButton = null;

	/* Class Variables */
	private List<string> m_rooms = new List<string>();
	private int m_roomIndex = 0;
	private bool m_listening = false;

	public override void open()
	{
		m_rooms = GameSettings.roomOrder.FindAll(x => x != GDEItemKeys.Room_TreasureRoom);

		// Opens on the room chosen last time, or on the first room.
		m_roomIndex = Mathf.Max(0, m_rooms.IndexOf(m_gameController.m_startingRoomName));

		m_modeLabel.text = m_gameController.m_gameMode == GameState.GameMode.SINGLE_BOSS ? "SINGLE BOSS" : "SINGLE ROOM";
		refresh();

		addListeners();
	}

	public override void close()
	{
		removeListeners();
		base.close();
	}

	public override void update(float p_delta)
	{
		if (m_listening && backButtonPressed) {
			OnBackButton();
		}
	}

	/// <summary>
	/// Turns a room key into its shown name, e.g. "HauntedRoom" gives "HAUNTED ROOM".
	/// </summary>
	public static string toRoomName(string p_roomKey)
	{
		StringBuilder name = new StringBuilder();
		for (int i = 0; i < p_roomKey.Length; i++) {
			if (i > 0 && char.IsUpper(p_roomKey[i])) {
				name.Append(' ');
			}
			name.Append(char.ToUpperInvariant(p_roomKey[i]));
		}
		return name.ToString();
	}

	private void refresh()
	{
		string room = m_rooms[m_roomIndex];
		m_gameController.m_startingRoomName = room;
		m_roomLabel.text = toRoomName(room);

		m_previousRoomButton.gameObject.SetActive(m_roomIndex > 0);
		m_nextRoomButton.gameObject.SetActive(m_roomIndex < m_rooms.Count - 1);
	}

	private void addListeners()
	{
		m_listening = true;
		m_previousRoomButton.onClick.AddListener(OnPreviousRoomButton);
		m_nextRoomButton.onClick.AddListener(OnNextRoomButton);
		m_playButton.onClick.AddListener(OnPlayButton);
		m_backButton.onClick.AddListener(OnBackButton);
	}

	/// <summary>
	/// Called by LevelSelectState as soon as play or back is chosen, so nothing more can be pressed
	/// during the transition.
	/// </summary>
	public void removeListeners()
	{
		m_listening = false;
		m_previousRoomButton.onClick.RemoveListener(OnPreviousRoomButton);
		m_nextRoomButton.onClick.RemoveListener(OnNextRoomButton);
		m_playButton.onClick.RemoveListener(OnPlayButton);
		m_backButton.onClick.RemoveListener(OnBackButton);
	}

	/* UI events */
	private void OnPreviousRoomButton()
	{
		if (m_roomIndex > 0) {
			m_roomIndex--;
			refresh();
		}
	}

	private void OnNextRoomButton()
	{
		if (m_roomIndex < m_rooms.Count - 1) {
			m_roomIndex++;
			refresh();
		}
	}

	private void OnPlayButton()
	{
		m_gameController.m_startingRoomName = m_rooms[m_roomIndex];
		playAction();
	}

	private void OnBackButton()
	{
		backAction();
	}
}
