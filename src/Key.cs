using UnityEngine;

/// <summary>
/// The key a defeated boss drops. Touched by the player it follows them (as the follower "Key");
/// once the player stands at the available door with it, the door-opening state takes over and
/// moves it into the keyhole.
/// </summary>
public class Key : Entity, IFollower
{
	public const string FOLLOWER_ID = "Key";
	/// <summary>
	/// How close in x the player must be to the door, on the door's floor.
	/// </summary>
	public const float DOOR_REACH = 0.5f;

	private bool m_following;

	public string id { get { return FOLLOWER_ID; } }
	public object reference { get { return this; } }
	public Vector2 pos
	{
		get { return position; }
		set { position = value; }
	}

	public override void initialize()
	{
		base.initialize();
		m_following = false;
		m_animator.Play("idle");
	}

	private void OnTriggerEnter2D(Collider2D p_other)
	{
		Player player = p_other.GetComponentInParent<Player>();
		if (player)
		{
			pickUp(player);
		}
	}

	public void pickUp(Player p_player)
	{
		if (m_following || !m_active || p_player.containsFollower(FOLLOWER_ID))
		{
			return;
		}
		m_following = true;
		p_player.addFollower(this);
	}

	public bool hasFollowObjectiveBeenReached()
	{
		Door door = m_gameController.currentDoor;
		Player player = m_gameController.player;
		return door && door.available && !door.m_open
			&& Mathf.Abs(player.position.x - door.position.x) < DOOR_REACH
			&& player.getFloor() == door.getFloor();
	}

	public void followObjectiveReached()
	{
		m_stateController.changeState(StateDefinition.GAME_OPEN_DOOR);
	}
}
