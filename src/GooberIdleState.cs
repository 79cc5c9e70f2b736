/*
 * Plays the idle animation, then waits a random delay between 0 and 1 second before switching the
 * Goober to THINK.
 */
using UnityEngine;

public class GooberIdleState : GooberState {
  public const float MIN_IDLE_DELAY = 0.0f;
  public const float MAX_IDLE_DELAY = 1.0f;

  private float m_idleDelay;
  private float m_timer;

  public GooberIdleState(Familiar p_familiar) :
   base(p_familiar) {
  }

  public override void enter() {
    m_goober.animator.playFrom = 0;
    m_goober.animator.Play("idle");
    m_timer = 0.0f;
    m_idleDelay = Random.Range(MIN_IDLE_DELAY, MAX_IDLE_DELAY);
  }

  public override void update(float p_delta) {
    
    m_timer += p_delta;
    // The timer is never reset here, so once the delay has passed the state retries every update
    // until updateEntities becomes true.
    if (m_timer >= m_idleDelay) {
      ZennoMexState state = m_stateController.getState() as ZennoMexState;
      if (state.updateEntities) {
        m_goober.changeState(Goober.State.THINK);
      }
    }
  }
}
