/// <summary>
/// This is the base for the Goober states. m_goober is this state's familiar, cast to Goober, and
/// m_stateController tells the states whether the game lets entities move.
/// </summary>
public class GooberState : FamiliarState {
  protected Goober m_goober;
  protected StateController m_stateController;

  public GooberState(Familiar p_familiar) : base(p_familiar) {
    m_goober = p_familiar as Goober;
    m_stateController = Singleton<ApplicationController>.Instance.getController<StateController>();
  }
}
