using UnityEngine;

/// <summary>
/// Base of the screens and popups that ViewController opens. initialize runs when the view is made;
/// open after it; update every frame while the view is open; close ends with the view destroyed.
/// </summary>
public class View : MonoBehaviour
{
	protected ApplicationController m_controller;
	protected ViewController m_viewController;
	protected StateController m_stateController;

	/// <summary>
	/// Tall screens (19.5:9 and up) leave room for the notch.
	/// </summary>
	protected bool m_iPhoneX
	{
		get { return (float)Screen.height / Screen.width > 2.1f; }
	}

	/// <summary>
	/// The phone's back button, which reaches the game as Escape.
	/// </summary>
	protected bool backButtonPressed
	{
		get { return Input.GetKeyDown(KeyCode.Escape); }
	}

	private int m_backPressFrame = -1;

	/// <summary>
	/// For popups, called once a frame from update: true one frame after the back button was
	/// pressed, so the screen beneath, which sees the press while the popup is still open, does not
	/// handle it as well.
	/// </summary>
	protected bool backPressedLastFrame()
	{
		bool pressed = m_backPressFrame == Time.frameCount - 1;
		if (backButtonPressed)
		{
			m_backPressFrame = Time.frameCount;
		}
		return pressed;
	}

	public View()
	{
	}

	public virtual void initialize(ApplicationController p_controller)
	{
		m_controller = p_controller;
		m_viewController = p_controller.getController<ViewController>();
		m_stateController = p_controller.getController<StateController>();
	}

	public virtual void open()
	{
	}

	public virtual void close()
	{
		Destroy(gameObject);
	}

	public virtual void update(float p_delta)
	{
	}
}
