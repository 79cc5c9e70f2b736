using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one instance of each state, keyed by its StateDefinition name. changeState exits the
/// current state and enters the next; the current state is updated every frame.
/// </summary>
public class StateController : Controller
{
	/// <summary>
	/// Base of every state object; lastState is the one left last, null before the first change.
	/// </summary>
	public class State
	{
	}

	private Dictionary<string, ZennoMexState> m_states;
	private ZennoMexState m_state;

	public string currentState { get; private set; }
	public State lastState { get; private set; }

	public override void initialize()
	{
		base.initialize();

		m_states = new Dictionary<string, ZennoMexState>() {
			{ StateDefinition.LOADING, new LoadingState() },
			{ StateDefinition.INTRO_CUTSCENE, new IntroCutsceneState() },
			{ StateDefinition.FLASHLIGHT_SELECT, new FlashlightSelectState() },
			{ StateDefinition.LEVEL_SELECT, new LevelSelectState() },
			{ StateDefinition.STORE, new StoreState() },
			{ StateDefinition.GAME_START, new GameStartState() },
			{ StateDefinition.GAME_ENTER_ROOM, new GameEnterRoomState() },
			{ StateDefinition.TUTORIAL_GAMEPLAY, new TutorialGameplayState() },
			{ StateDefinition.GAME_UPDATE, new GameUpdateState() },
			{ StateDefinition.GAME_BOSS_INCOMING, new GameBossIncoming() },
			{ StateDefinition.GAME_BOSS_DEATH, new GameBossDeathState() },
			{ StateDefinition.GAME_OPEN_DOOR, new GameOpenDoorState() },
			{ StateDefinition.GAME_EXIT_ROOM, new GameExitRoomState() },
			{ StateDefinition.GAME_TREASURE_THINK, new GameTreasureThinkState() },
			{ StateDefinition.GAME_PAUSE, new GamePauseState() },
			{ StateDefinition.GAME_COUNT_DOWN, new GameCountdownState() },
			{ StateDefinition.GAME_CONTINUE, new GameContinueState() },
			{ StateDefinition.GAME_REVIVE, new GameReviveState() },
			{ StateDefinition.GAME_OVER, new GameOverState() },
			{ StateDefinition.GAME_COMPLETE, new GameCompleteState() }
		};
		foreach (ZennoMexState state in m_states.Values)
		{
			state.initialize(m_controller);
		}
	}

	public void changeState(string p_stateDefinition)
	{
		ZennoMexState next = m_states[p_stateDefinition];
		if (m_state != null)
		{
			m_state.exit();
			lastState = m_state;
		}
		m_state = next;
		currentState = p_stateDefinition;
		Debug.Log("State: " + p_stateDefinition);
		m_state.enter();
	}

	public State getState()
	{
		return m_state;
	}

	private void Update()
	{
		if (m_state != null)
		{
			m_state.update(GameTime.delta);
		}
	}
}
