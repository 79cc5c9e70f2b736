/*
 * Base for game controllers. initialize runs the base setup first, then fetches the data, economy,
 * overlay and game controllers into fields that subclasses use only after initialization.
 */
using UnityEngine;

public class ZennoMexController : Controller {
    protected DataController m_dataController;
    protected EconomyController m_economyController;
    protected DarkOverlayController m_transitionController;
    protected GameController m_gameController;
    
    public override void initialize(){
        base.initialize();

		m_dataController = m_controller.getController<DataController>();
		m_economyController = m_controller.getController<EconomyController>();
        m_transitionController = m_controller.getController<DarkOverlayController>();
        m_gameController = m_controller.getController<GameController>();
    }
}
