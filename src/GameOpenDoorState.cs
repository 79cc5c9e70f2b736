/*
 * Moves the key that follows the player toward the keyhole of the current normal room's door at 3
 * units per second, holding the player in idle. Once the key is within 0.01 units, it plays the
 * unlock sound, destroys the key, opens the door and changes to the exit-room state.
 */
using UnityEngine;
using GameDataEditor;

public class GameOpenDoorState : ZennoMexState 
{
	private float m_moveSpeed;

	private Door m_currentDoor;	
	private Key m_currentKey;
	
	public override void enter() 
	{
		GameController gameController = m_controller.getController<GameController>();
		Player player = gameController.player;
		player.forceAnimation = true;
		player.animator.Play("idle");
		// The cast requires the current room to be a NormalRoom.
		NormalRoom normalRoom = (NormalRoom)gameController.currentRoom;
		m_currentDoor = normalRoom.door;

		IFollower follower = player.getFollower("Key");
		// If the follower's reference is not a Key, m_currentKey is null and update does nothing.
		m_currentKey = follower.reference as Key;
		
		m_moveSpeed = 3f;
	}

	public override void update(float p_delta)
	{
		if(m_currentKey != null && m_currentDoor != null)
		{
			m_currentKey.position = Vector2.MoveTowards(m_currentKey.position, m_currentDoor.m_keyHole.position, m_moveSpeed * p_delta);
			
			if(Vector2.Distance(m_currentKey.position, m_currentDoor.m_keyHole.position) < 0.01f)
			{
				GameController gameController = m_controller.getController<GameController>();
				Player player = gameController.player;
				// Releases the forced animation before leaving the state.
				player.forceAnimation = false;
				
                AudioController.Play("Door-UnlockSeq");
				
				m_currentKey.destroy();
				m_currentDoor.open();
				m_stateController.changeState(StateDefinition.GAME_EXIT_ROOM);
			}
		}
	}
}
