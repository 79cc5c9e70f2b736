using UnityEngine;

/// <summary>
/// The first run's tutorial: Bunber's lines play while the room's tutorial wave sends ghosts at
/// the player. Once enough ghosts fall to the flashlight, the tutorial is saved as finished, the
/// HUD comes back and the run goes on in the gameplay state.
/// </summary>
public class TutorialGameplayState : ZennoMexState
{
	public const int TUTORIAL_KILLS = 5;

	private static readonly string[] DIALOGUE = {
		"Bunber: Ghosts! Shine your flashlight on them!",
		"Bunber: Keep the light on them until they vanish.",
		"Bunber: Well done! Now clear the room."
	};

	private NormalRoom m_room;
	private int m_line;

	public override bool updateEntities { get { return true; } }

	public override void enter()
	{
		m_room = m_gameController.currentRoom as NormalRoom;
		m_room.overrideUpdatePermissions = true;
		m_room.OnStart();
		m_line = 0;
		say();
	}

	public override void update(float p_delta)
	{
		if (m_room.destroyedCount > 0 && m_line == 1)
		{
			say();
		}

		if (m_room.destroyedCount >= TUTORIAL_KILLS)
		{
			finish();
		}
	}

	private void say()
	{
		DialogueMenu.instance.show(DIALOGUE[m_line]);
		m_line += 1;
	}

	private void finish()
	{
		m_line = DIALOGUE.Length - 1;
		say();

		DG.Tweening.DOVirtual.DelayedCall(3f, DialogueMenu.instance.hide);

		m_dataController.playerData.tutorialData.tutorialGameplayFinished = true;
		m_dataController.save();

		m_room.overrideUpdatePermissions = false;
		GameHud gameHud = m_viewController.getView<GameHud>(ViewDefinition.GAME_HUD);
		gameHud.alpha = 1;
		gameHud.interactable = true;

		m_stateController.changeState(StateDefinition.GAME_UPDATE);
	}
}
