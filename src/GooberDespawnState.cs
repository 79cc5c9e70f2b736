/// <summary>
/// Plays the despawn animation on entry and destroys the Goober once that animation's callback
/// fires.
/// </summary>
public class GooberDespawnState : GooberState {

  public GooberDespawnState(Familiar p_familiar) : base(p_familiar) {
  }

  public override void enter() {
    m_goober.animator.PlayWithCallBack("despawn", OnDespawn);
  }

  private void OnDespawn() {
    m_goober.destroy();
  }
}
