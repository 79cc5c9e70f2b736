using UnityEngine;
using DG.Tweening;

/// <summary>
/// A room's exit door. It starts locked; enable makes it the current door and lights it up so the
/// key can be brought to it; open plays the opening and reports m_open once it has finished.
/// </summary>
public class Door : Entity
{
	public const float OPEN_DURATION = 1f;

	public bool m_open;
	public Transform m_keyHole;
	public GameObject m_light;

	private bool m_available;

	public bool available { get { return m_available; } }

	public override void initialize()
	{
		base.initialize();
		m_open = false;
		m_available = false;
		m_animator.Play("idle");
	}

	public void enable()
	{
		m_available = true;
		m_light.SetActive(true);
		m_gameController.setCurrentDoor(this);
	}

	public void disable()
	{
		m_available = false;
		m_open = false;
		m_light.SetActive(false);
	}

	public void open()
	{
		AudioController.Play("Door-Open");
		m_animator.PlayWithCallBack("open", () => {
			m_animator.Play("idle-loop");
		});
		DOVirtual.DelayedCall(OPEN_DURATION, () => {
			m_open = true;
		});
	}

	public void fadeIn(float p_duration)
	{
		m_renderer.DOFade(1, p_duration);
	}

	public void fadeOut(float p_duration)
	{
		m_renderer.DOFade(0, p_duration);
	}
}
