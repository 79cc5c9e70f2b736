using UnityEngine;

/// <summary>
/// Base of the game's states. StateController hands each state its controllers before the first
/// enter; update runs every frame while the state is current.
/// </summary>
public class ZennoMexState : StateController.State
{
	protected ApplicationController m_controller;
	protected ViewController m_viewController;
	protected StateController m_stateController;
	protected GameController m_gameController;
	protected DataController m_dataController;
	protected EconomyController m_economyController;
	protected DarkOverlayController m_transitionController;
	protected EffectsController m_effectsController;
	protected AchievementsController m_achievementsController;
	protected NotificationController m_notificationController;
	protected ShareController m_shareController;

	public ZennoMexState()
	{
	}

	public void initialize(ApplicationController p_controller)
	{
		m_controller = p_controller;
		m_viewController = p_controller.getController<ViewController>();
		m_stateController = p_controller.getController<StateController>();
		m_gameController = p_controller.getController<GameController>();
		m_dataController = p_controller.getController<DataController>();
		m_economyController = p_controller.getController<EconomyController>();
		m_transitionController = p_controller.getController<DarkOverlayController>();
		m_effectsController = p_controller.getController<EffectsController>();
		m_achievementsController = p_controller.getController<AchievementsController>();
		m_notificationController = p_controller.getController<NotificationController>();
		m_shareController = p_controller.getController<ShareController>();
	}

	/// <summary>
	/// Entities move only in states that say so.
	/// </summary>
	public virtual bool updateEntities
	{
		get { return false; }
	}

	public virtual void enter()
	{
	}

	public virtual void exit()
	{
	}

	public virtual void update(float p_delta)
	{
	}
}
