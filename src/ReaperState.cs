/*
 * State classes for the Reaper familiar, driven mostly by animation callbacks. It spawns, then
 * follows the player while the room is clear. Once enemies appear it cycles between a despawn wait
 * and an attack, in which it appears at a side wall on a random floor, swings and fires a bullet.
 * When the wait finds the room clear it leaves through despawn.
 */
using UnityEngine;

public class ReaperState : FamiliarState {
  public Reaper m_reaper;

  public ReaperState(Familiar p_familiar) : base(p_familiar) {
    // Null if the familiar is not a Reaper.
    m_reaper = p_familiar as Reaper;
  }
}

public class ReaperSpawnState : ReaperState {

  public ReaperSpawnState(Familiar p_familiar) : base(p_familiar) {
  }

  public override void enter() {
    AudioController.Play("GooberSpawn");
    m_reaper.animator.PlayWithCallBack("spawn", OnSpawn);
  }

  private void OnSpawn() {
    m_reaper.animator.Play("idle");
    m_reaper.changeState(Reaper.State.FOLLOW_MOLLI);
  }
}

public class ReaperFollowMolliState : ReaperState {

  public const float FOLLOW_SPEED = 3.0f;

  private bool m_isGoingToNextFloor;
  private bool m_isTeleportingOut;
  private bool m_isTeleportingIn;
  private bool m_isTurning;

  public ReaperFollowMolliState(Familiar p_familiar) : base(p_familiar) {
  }

  public override void enter() {
    m_isGoingToNextFloor = false;
    m_isTeleportingOut = false;
    m_isTeleportingIn = false;
    m_isTurning = false;
  }

  /// <summary>
  /// Any enemy in the room ends following at once, before any turn or teleport in progress is
  /// handled.
  /// </summary>
  public override void update(float p_delta) {
    if (m_reaper.roomHasEnemies()) {
      m_reaper.changeState(Reaper.State.DESPAWN_WAIT);
      return;
    }

    if (m_isTurning) {
      return;
    }

    // Moves only along x toward the offset point. At FOLLOW_SPEED 3 and a 0.016 s frame the step
    // is 0.048 units.
    if (!m_isGoingToNextFloor) {
      // Check if the player changed floors.
      if (m_reaper.getFloor() != m_gameController.player.getFloor()) {
        m_isGoingToNextFloor = true;
        m_isTeleportingOut = true;
        return;
      }

      Vector2 goalPoint = m_reaper.getPlayerOffsetPoint();
      // If we're at the right position, stop moving.
      if (Vector2.Distance(goalPoint, m_reaper.position) < 0.01f) {
        return;
      }

      // Determine if we need to move towards the goal point or not.
      if (m_reaper.scaleX > 0) {
        if (m_reaper.position.x > goalPoint.x) {
          m_isTurning = true;
        } else {
          m_reaper.position = Vector2.MoveTowards(m_reaper.position, new Vector2(goalPoint.x, m_reaper.position.y), FOLLOW_SPEED * p_delta);
        }
      } else {
        if (m_reaper.position.x < goalPoint.x) {
          m_isTurning = true;
        } else {
          m_reaper.position = Vector2.MoveTowards(m_reaper.position, new Vector2(goalPoint.x, m_reaper.position.y), FOLLOW_SPEED * p_delta);
        }
      }
    } else {
      // Each flag is cleared as its animation starts, so each animation is requested once.
      // OnTeleportOut then arms the spawn for the following update.
      if (m_isTeleportingOut) {
        m_reaper.animator.PlayWithCallBack("despawn", OnTeleportOut);
        m_isTeleportingOut = false;
      }

      if (m_isTeleportingIn) {
        m_reaper.animator.PlayWithCallBack("spawn", OnTeleportIn);
        m_isTeleportingIn = false;
      }
    }

    // The early return on m_isTurning means this runs only on the frame the turn began, so the
    // turn animation starts once.
    if (m_isTurning) {
      m_reaper.animator.PlayWithCallBack("turn", OnTurnFinished);
    }
  }

  private void OnTeleportOut() {
    // Relocation happens only after the despawn animation ends, so the reaper vanishes before it
    // appears near the player.
    m_reaper.position = m_reaper.getPlayerOffsetPoint();
    m_isTeleportingIn = true;
  }

  private void OnTeleportIn() {
    m_reaper.animator.Play("idle");
    m_isGoingToNextFloor = false;
  }

  private void OnTurnFinished() {
    m_isTurning = false;
    m_reaper.scaleX = -m_reaper.scaleX;
    m_reaper.animator.Play("idle");
  }
}

public class ReaperSpawnAttackState : ReaperState {
  public const float ATTACK_SPEED = 5.0f;

  public const float WALL_OFFSET_X = 1.75f;

  public int m_attackFloor;
  public int m_attackSide;
  public ReaperSpawnAttackState(Familiar p_familiar) : base(p_familiar) {
    // Random.Range(0, 2) yields 0 or 1, giving a side of 1 or -1.
    m_attackSide = Random.Range(0, 2) > 0 ? 1 : -1;
  }

  public override void enter() {
    // Picks a floor from 0 to 3 that differs from the last attack. The field starts at 0, so the
    // first attack is never on floor 0.
    m_attackFloor = getRandFloor(m_attackFloor);
    // Negating the side each time makes attacks alternate between walls. The reaper sits 1.75
    // units in at x = ±1.75 and faces inward, since scaleX is the opposite of the side.
    m_attackSide = -m_attackSide;

    m_reaper.position = new Vector2(WALL_OFFSET_X * m_attackSide, 
                                    m_gameController.currentRoom.getFloorYPos(m_attackFloor));
    m_reaper.scaleX = -m_attackSide;
    m_reaper.animator.PlayWithCallBack("spawn", OnSpawn);
  }

  public void OnSpawn() {
    if (m_reaper.roomHasEnemies()) {
      m_reaper.animator.PlayWithOnKeyFrameEvent("attack", OnAttackUpdate);
    } else {
      m_reaper.despawn();
    }
  }

  /// <summary>
  /// Keyframes drive the attack: frame 8 enables the melee damager, and frame 9 fires a bullet away
  /// from the wall at ATTACK_SPEED. Frame 11 disables the damager, and frame 14 plays idle, then
  /// goes to DESPAWN_WAIT.
  /// </summary>
  public void OnAttackUpdate(int frame) {
    if (frame == 8) {
      m_reaper.damager.gameObject.SetActive(true);
    }

    if (frame == 9) {
      Bullet bullet = m_gameController.currentRoom.spawnEntity<Bullet>(m_reaper.m_bulletPrefab, true);
      bullet.position = m_reaper.m_attackSpawnPoint.position;
      bullet.shootDefault(ATTACK_SPEED, new Vector2(-m_attackSide, 0), false, false);
    }

    if(frame == 11) {
      m_reaper.damager.gameObject.SetActive(false);
    }

    if (frame == 14) {
      m_reaper.animator.PlayWithCallBack("idle", OnIdleFinished);
    }
  }

  public void OnIdleFinished() {
    m_reaper.changeState(Reaper.State.DESPAWN_WAIT);
  }

  /// <summary>
  /// Loops until Random.Range(0, 4), whose upper bound is exclusive, gives a floor other than
  /// p_exclude.
  /// </summary>
  private int getRandFloor(int p_exclude) {
    int rand = p_exclude;
    while (rand == p_exclude) {
      rand = Random.Range(0, 4);
    }
    return rand;
  }
}

public class ReaperDespawnWaitState : ReaperState {
  public const float WAIT_TIME = 2.0f;

  private float m_waitTimer;

  public ReaperDespawnWaitState(Familiar p_familiar) : base(p_familiar) {
  }

  public override void enter() {
    m_waitTimer = WAIT_TIME;
    if (m_reaper.roomHasEnemies()) {
      m_reaper.animator.PlayWithCallBack("despawn", OnDespawn);
    } else {
      m_reaper.despawn();
    }
  }

  /// <summary>
  /// The countdown runs whether or not the despawn animation has finished.
  /// </summary>
  public override void update(float p_delta) {
    m_waitTimer -= p_delta;
    if (m_waitTimer <= 0.0f) {
      m_reaper.changeState(Reaper.State.SPAWN_ATTACK);
    }
  }

  private void OnDespawn() {
    // Restarting the timer here measures the full wait from the end of the despawn animation.
    m_waitTimer = WAIT_TIME;
    m_reaper.position = new Vector2(100.0f, 100.0f);
  }
}

public class ReaperDespawnState : ReaperState {

  public ReaperDespawnState(Familiar p_familiar) : base(p_familiar) {
  }

  public override void enter() {
    m_reaper.animator.PlayWithCallBack("despawn", OnDespawn);
  }

  private void OnDespawn() {
    m_reaper.destroy();
  }
}
