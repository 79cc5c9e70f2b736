using UnityEngine;

/// <summary>
/// Base of the controllers that sit on the ApplicationController's object. initialize runs on each
/// once all are added, then onApplicationAwake, and onApplicationStart on the first frame.
/// </summary>
public class Controller : MonoBehaviour
{
	protected ApplicationController m_controller;
	protected ViewController m_viewController;
	protected StateController m_stateController;

	public virtual void initialize()
	{
		m_controller = GetComponent<ApplicationController>();
		m_viewController = m_controller.getController<ViewController>();
		m_stateController = m_controller.getController<StateController>();
	}

	public virtual void onApplicationAwake()
	{
	}

	public virtual void onApplicationStart()
	{
	}
}
