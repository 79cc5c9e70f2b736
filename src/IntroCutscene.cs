using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Intro story: shows its panels one after another, PANEL_TIME seconds each, and sets finished after
/// the last one. A tap moves on to the next panel at once; skip ends the cutscene.
/// </summary>
public class IntroCutscene : View
{
	public const float PANEL_TIME = 3.0f;
	public const float FADE_TIME = 0.5f;

	/* Inspector Variables */
	public CanvasGroup[] m_panels = null;
	public Button m_nextButton = null;
	public Button m_skipButton = null;

	/// <summary>
	/// Polled by IntroCutsceneState, which closes the view once it is set.
	/// </summary>
	public bool finished = false;

	/* Class Variables */
	private int m_currentPanel = 0;
	private float m_panelTimer = 0;

	/// <summary>
	/// Without panels the cutscene still lasts one panel's time.
	/// </summary>
	private int panelCount {
		get { return Mathf.Max(1, m_panels.Length); }
	}

	public override void open()
	{
		finished = false;
		m_currentPanel = 0;
		m_panelTimer = 0;

		for (int i = 0; i < m_panels.Length; i++) {
			m_panels[i].alpha = 0;
		}
		showPanel(0);

		m_nextButton.onClick.AddListener(OnNextButton);
		m_skipButton.onClick.AddListener(OnSkipButton);
	}

	public override void close()
	{
		m_nextButton.onClick.RemoveListener(OnNextButton);
		m_skipButton.onClick.RemoveListener(OnSkipButton);
		base.close();
	}

	public override void update(float p_delta)
	{
		if (finished) {
			return;
		}

		if (backButtonPressed) {
			OnSkipButton();
			return;
		}

		m_panelTimer += p_delta;
		if (m_panelTimer >= PANEL_TIME) {
			nextPanel();
		}
	}

	private void nextPanel()
	{
		m_panelTimer = 0;
		m_currentPanel++;

		if (m_currentPanel >= panelCount) {
			finished = true;
			return;
		}

		// The previous panel fades out as the next fades in.
		if (m_currentPanel - 1 < m_panels.Length) {
			m_panels[m_currentPanel - 1].DOFade(0, FADE_TIME);
		}
		showPanel(m_currentPanel);
	}

	private void showPanel(int p_index)
	{
		if (p_index < m_panels.Length) {
			m_panels[p_index].DOFade(1, FADE_TIME);
		}
	}

	/* UI events */
	private void OnNextButton()
	{
		if (!finished) {
			nextPanel();
		}
	}

	private void OnSkipButton()
	{
		finished = true;
	}
}
