/*
 * A base view that, during initialize, looks up eight controllers from the application controller
 * and keeps them in protected fields so derived views can use them without repeating the lookups.
 */
using UnityEngine;
using DG.Tweening;

public class ZennoMexView : View
{
    /// <summary>
    /// These fields are null until initialize runs, so derived code should not read them in a
    /// constructor.
    /// </summary>
    protected DataController m_dataController;
    protected EffectsController m_effectsController;
    protected GameController m_gameController;
    protected EconomyController m_economyController;
    protected DarkOverlayController m_transitionController;
    protected AchievementsController m_achievementsController;
    protected NotificationController m_notificationController;
    protected DailyChallengeController m_dailyChallengeController;

    public ZennoMexView() : base()
    {

    }

    override public void initialize(ApplicationController p_controller)
    {
        // Base setup runs first; every lookup below goes through m_controller.
        base.initialize(p_controller);

        m_gameController = m_controller.getController<GameController>();
        m_dataController = m_controller.getController<DataController>();
        m_effectsController = m_controller.getController<EffectsController>();
        m_economyController = m_controller.getController<EconomyController>();
        // Kept as m_transitionController, though the type fetched is DarkOverlayController.
        m_transitionController = m_controller.getController<DarkOverlayController>();
        m_achievementsController = m_controller.getController<AchievementsController>();
        m_notificationController = m_controller.getController<NotificationController>();
        m_dailyChallengeController = m_controller.getController<DailyChallengeController>();
    }
}
