/// <summary>
/// This is the base of a familiar's states (Goober, Reaper). A familiar keeps one of these as its
/// current state, calls enter when it switches to it and update on every frame after that.
/// Subclasses keep the familiar themselves, cast to their own type.
/// </summary>
public class FamiliarState {
  protected GameController m_gameController;

  public FamiliarState(Familiar p_familiar) {
    m_gameController = Singleton<ApplicationController>.Instance.getController<GameController>();
  }

  public virtual void enter() {
  }

  public virtual void update(float p_delta) {
  }
}
