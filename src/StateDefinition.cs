/// <summary>
/// The names of the game's states, one for each ZennoMexState class, as StateController keys them.
/// </summary>
public static class StateDefinition
{
	/// <summary>
	/// Each value is a key in StateController's dictionary, so the values must stay distinct: a
	/// duplicate makes its initializer throw ArgumentException, and changeState with a string not
	/// listed here throws KeyNotFoundException.
	/// </summary>
	public const string LOADING = "Loading";
	public const string INTRO_CUTSCENE = "IntroCutscene";
	public const string FLASHLIGHT_SELECT = "FlashlightSelect";
	public const string LEVEL_SELECT = "LevelSelect";
	public const string STORE = "Store";
	public const string GAME_START = "GameStart";
	public const string GAME_ENTER_ROOM = "GameEnterRoom";
	public const string TUTORIAL_GAMEPLAY = "TutorialGameplay";
	public const string GAME_UPDATE = "GameUpdate";
	public const string GAME_BOSS_INCOMING = "GameBossIncoming";
	public const string GAME_BOSS_DEATH = "GameBossDeath";
	public const string GAME_OPEN_DOOR = "GameOpenDoor";
	/// <summary>
	/// PhantomKing's death in its own room spawns the door and then enters this state; changeState
	/// also logs the value, here as "State: GameExitRoom".
	/// </summary>
	public const string GAME_EXIT_ROOM = "GameExitRoom";
	public const string GAME_TREASURE_THINK = "GameTreasureThink";
	public const string GAME_PAUSE = "GamePause";
	public const string GAME_COUNT_DOWN = "GameCountDown";
	public const string GAME_CONTINUE = "GameContinue";
	public const string GAME_REVIVE = "GameRevive";
	public const string GAME_OVER = "GameOver";
	public const string GAME_COMPLETE = "GameComplete";
}
