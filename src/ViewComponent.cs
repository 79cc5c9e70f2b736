/*
 * Gives view parts the controllers they use, fetched from ApplicationController.Instance. Every
 * protected field stays null until initialize runs, so a subclass must call it, or base.initialize
 * when overriding, before touching them; StreakView calls it on demand when m_gameController is
 * still null.
 */
using UnityEngine;

/// <summary>
/// Base of the parts of views; initialize looks up the controllers that the parts use.
/// </summary>
public class ViewComponent : MonoBehaviour
{
	protected ApplicationController m_controller;
	protected ViewController m_viewController;
	protected DataController m_dataController;
	protected GameController m_gameController;
	protected EconomyController m_economyController;
	protected GameScreen m_gameScreen;

	/// <summary>
	/// Null when the object does not have a RectTransform.
	/// </summary>
	public RectTransform rect
	{
		get { return transform as RectTransform; }
	}

	public ViewComponent()
	{
	}

	public virtual void initialize()
	{
		m_controller = ApplicationController.Instance;
		m_viewController = m_controller.getController<ViewController>();
		m_dataController = m_controller.getController<DataController>();
		m_gameController = m_controller.getController<GameController>();
		m_economyController = m_controller.getController<EconomyController>();
		m_gameScreen = m_controller.getController<GameScreen>();
	}
}
