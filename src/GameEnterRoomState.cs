/*
 * Plays the room entry. Enter frees memory, stops screen effects and starts a coroutine that
 * builds the room, player and entrance door, opens the HUD, and stages the door and dark-overlay
 * reveal on fixed timings. Players who have not finished the gameplay tutorial get three ghosts
 * and a Bunber placed around them, a hidden HUD and a forced scared pose, and end in
 * TUTORIAL_GAMEPLAY. Others have the room started and move to GAME_UPDATE.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class GameEnterRoomState : ZennoMexState
{
	/// <summary>
	/// Seconds before the door closes, and also the time from the reveal to game start.
	/// </summary>
	public const float ENTER_ROOM_DELAY = 2f;

	List<Ghost> m_tutorialGhosts;

	DarkOverlayController m_darkOverlayController;
    public GameEnterRoomState()
    {
		
    }

	public override void enter()
	{
		GC.Collect();
		Resources.UnloadUnusedAssets();
		//stop all screen effects
		m_effectsController.StopAllScreenEffects();
		m_controller.StartCoroutine(enterRoomAnimation());
	}

	/// <summary>
	/// Places three fixed ghosts around the point: one a unit above, and one to each side a quarter
	/// unit up, with the left one mirrored. All sit on the UI sorting layer, and the list is
	/// replaced on each call.
	/// </summary>
	void spawnTutorialGhosts(Vector2 p_point)
	{
		m_tutorialGhosts = new List<Ghost>();

		Ghost ghost = m_gameController.currentRoom.spawnEntity<Ghost>("ghost", true);

        ghost.position = new Vector2(p_point.x, p_point.y + 1);
        ghost.m_stayInPlace = true;
        ghost.spriteRenderer.sortingLayerName = "UI";
		m_tutorialGhosts.Add(ghost);

		ghost = m_gameController.currentRoom.spawnEntity<Ghost>("ghost", true);

		ghost.position = new Vector2(p_point.x + 1, p_point.y + 0.25f);
		ghost.m_stayInPlace = true;
        ghost.spriteRenderer.sortingLayerName = "UI";
		m_tutorialGhosts.Add(ghost);

		ghost = m_gameController.currentRoom.spawnEntity<Ghost>("ghost", true);

		ghost.position = new Vector2(p_point.x - 1, p_point.y + 0.25f);
		ghost.m_stayInPlace = true;
		ghost.scaleX = -1;
        ghost.spriteRenderer.sortingLayerName = "UI";
		m_tutorialGhosts.Add(ghost);
	}

    IEnumerator enterRoomAnimation()
    {
		//spawn room
		m_gameController = m_controller.getController<GameController>();
		m_effectsController = m_controller.getController<EffectsController>();

        Room room = m_gameController.createRoom();

        Player player = m_gameController.createPlayer();

        Transform entrance = m_gameController.createEntranceDoor();

		//new gde item
		GameDataEditor.GDERoomData roomData = new GameDataEditor.GDERoomData(m_gameController.gameState.currentRoom);

		SpriteAnimation entranceAnimator = entrance.GetComponentInChildren<SpriteAnimation>();

		// The door sound and animation are optional; without a SpriteAnimation child the entry
		// still runs on the same timings.
		if (entranceAnimator)
		{
			AudioController.Play("Door-Open");
			entranceAnimator.Play("open");
		}

		m_effectsController.setRoom(room);

        //overlay controller
        m_darkOverlayController = m_controller.getController<DarkOverlayController>();
        m_darkOverlayController.setupOverlay();

        //player prepare
        player.facingDirection = 1;

        player.cancelInvincibility();
        player.setToForeground();

        float pauseTime = ENTER_ROOM_DELAY;

		//open hud
		GameHud gameHud = m_viewController.open<GameHud>(ViewDefinition.GAME_HUD);

		gameHud.OnEnterRoom();

        //check for tutorial and do ghost spawn
        if (!m_dataController.playerData.tutorialData.tutorialGameplayFinished)
        {
			spawnTutorialGhosts(player.position);

			Bunber bunber = room.spawnUsingPrefabName<Bunber>("Bunber", true);
			bunber.position = new Vector2(1.5f, room.getFloorYPos(2));
			bunber.scaleX = 1;
			bunber.animator.Play("idle");

            player.animator.Play("boss-scared");

            // During the tutorial intro the HUD is invisible and ignores input.
            gameHud.alpha = 0;
            gameHud.interactable = false;
        }

		else
		{
			player.animator.Play("idle");
		}

        yield return new WaitForSeconds(pauseTime);

        float closeTime = 0.48f;

		if (entranceAnimator)
		{
			entranceAnimator.Play("close");
		}

		//have player arise
		m_darkOverlayController.reveal(player.m_pivot.position, 2f);
        player.OnEnterRoom();

        // In the tutorial the pose is forced again after OnEnterRoom and stays locked until the
        // coroutine releases it just before the tutorial state.
        if (!m_dataController.playerData.tutorialData.tutorialGameplayFinished)
        {
            player.forceAnimation = true;
            player.animator.Play("boss-scared");
        }

        yield return new WaitForSeconds(closeTime);

		if (entranceAnimator)
		{
			// After closing, the door sprite fades over 1 s and its object is then destroyed.
			entranceAnimator.GetComponent<SpriteRenderer>().DOFade(0, 1f).OnComplete(() =>
			{
				UnityEngine.Object.Destroy(entrance.gameObject);
			});
		}

		// Waits out the rest of the delay, 2 - 0.48 = 1.52 s, so the game starts 2 s after the
		// reveal and about 4 s after the coroutine begins.
		yield return new WaitForSeconds(pauseTime - closeTime);

		player.OnGameStart();

		if (m_dataController.playerData.tutorialData.tutorialGameplayFinished)
		{
			//let room know it can start
			room.OnStart();
			//goto next state
			m_stateController.changeState(StateDefinition.GAME_UPDATE);
		}

		else
		{
			// The tutorial path does not call room.OnStart; it lifts the pose lock and fades the
			// ghosts out.
			player.forceAnimation = false;

			for (int c = 0; c < m_tutorialGhosts.Count; c++)
			{
				m_tutorialGhosts[c].fadeOutAndDestroy();
			}

			m_stateController.changeState(StateDefinition.TUTORIAL_GAMEPLAY);
		}
    }
}
