using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Music and sound switches. Each change is saved to PlayerData.settings at once and applied to the
/// audio the same way LoadingState applies the saved settings at start-up.
/// </summary>
public class SettingsScreen : ZennoMexView
{
	/* Inspector Variables */
	public Toggle m_musicToggle = null;
	public Toggle m_soundToggle = null;
	public Button m_closeButton = null;

	public override void open()
	{
		SettingsData settings = m_dataController.playerData.settings;

		// Set before the listeners are attached, so showing the saved values changes nothing.
		m_musicToggle.isOn = settings.musicEnabled;
		m_soundToggle.isOn = settings.soundEnabled;

		m_musicToggle.onValueChanged.AddListener(OnMusicToggle);
		m_soundToggle.onValueChanged.AddListener(OnSoundToggle);
		m_closeButton.onClick.AddListener(OnCloseButton);
	}

	public override void close()
	{
		m_musicToggle.onValueChanged.RemoveListener(OnMusicToggle);
		m_soundToggle.onValueChanged.RemoveListener(OnSoundToggle);
		m_closeButton.onClick.RemoveListener(OnCloseButton);
		base.close();
	}

	public override void update(float p_delta)
	{
		if (backPressedLastFrame()) {
			OnCloseButton();
		}
	}

	/* UI events */
	private void OnMusicToggle(bool p_value)
	{
		m_dataController.playerData.settings.musicEnabled = p_value;
		AudioController.EnableMusic(p_value);
		m_dataController.save();
	}

	private void OnSoundToggle(bool p_value)
	{
		m_dataController.playerData.settings.soundEnabled = p_value;
		AudioController.SetCategoryVolume("SFX", p_value ? 1 : 0);
		m_dataController.save();
	}

	private void OnCloseButton()
	{
		m_viewController.close(ViewDefinition.SETTINGS);
	}
}
