using TMPro;
using UnityEngine;

/// <summary>
/// The dialogue box of the tutorial. The scene holds one; instance is that one, or a new one when
/// the scene has none. initialize is called once the splash is done and leaves the box hidden
/// until a dialogue is shown.
/// </summary>
public class DialogueMenu : MonoBehaviour
{
	public TextMeshProUGUI m_label;

	private static DialogueMenu m_instance;

	private bool m_initialized;

	public static DialogueMenu instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType<DialogueMenu>();
			}
			if (m_instance == null)
			{
				m_instance = new GameObject("DialogueMenu").AddComponent<DialogueMenu>();
			}
			return m_instance;
		}
	}

	void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this;
		}
	}

	public void initialize()
	{
		if (m_initialized)
		{
			return;
		}

		m_initialized = true;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the box with one line of dialogue.
	/// </summary>
	public void show(string p_line)
	{
		gameObject.SetActive(true);
		m_label.text = p_line;
		Debug.Log(p_line);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}
}
