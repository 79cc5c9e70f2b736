using UnityEngine;

/// <summary>
/// Ground familiar. It idles a moment, then thinks: it picks a random enemy on its own floor and
/// runs at it (its damager does the hitting) until it reaches it, then idles again; with no enemy on the floor it just
/// keeps idling.
/// </summary>
public class Goober : Familiar
{
	public enum State
	{
		IDLE,
		THINK,
		CHASE,
		DESPAWN
	}

	public const float SPEED = 2f;
	public const float ATTACK_REACH = 0.125f;

	private State m_currentState;
	private Entity m_target;

	public override void spawn()
	{
		AudioController.Play("GooberSpawn");
		changeState(State.IDLE);
	}

	public override void despawn()
	{
		m_active = false;
		changeState(State.DESPAWN);
	}

	public void changeState(State p_state)
	{
		m_currentState = p_state;
		m_target = null;
		switch (p_state)
		{
			case State.IDLE:
				setState(new GooberIdleState(this));
				break;
			case State.DESPAWN:
				setState(new GooberDespawnState(this));
				break;
			case State.THINK:
				m_state = null;
				think();
				break;
		}
	}

	private void think()
	{
		NormalRoom room = m_gameController.currentRoom as NormalRoom;
		Entity target = room ? room.getRandomEntityOnFloor(getFloor()) : null;
		if (target && target.m_active)
		{
			m_currentState = State.CHASE;
			m_target = target;
			m_animator.Play("run");
		}
		else
		{
			changeState(State.IDLE);
		}
	}

	public override void update(float p_deltaTime)
	{
		base.update(p_deltaTime);
		if (m_currentState != State.CHASE)
		{
			return;
		}
		if (!m_target || !m_target.m_active || m_target.getFloor() != getFloor())
		{
			changeState(State.IDLE);
			return;
		}
		Vector2 target = new Vector2(m_target.position.x, position.y);
		scaleX = target.x > position.x ? 1 : -1;
		position = Vector2.MoveTowards(position, target, SPEED * p_deltaTime);
		if (Mathf.Abs(target.x - position.x) <= ATTACK_REACH)
		{
			changeState(State.IDLE);
		}
	}
}
