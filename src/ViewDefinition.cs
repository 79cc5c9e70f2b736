/// <summary>
/// The names of the game's views, as ViewController keys them.
/// </summary>
public static class ViewDefinition
{
	/// <summary>
	/// Each value is both the key ViewController uses in open, close and getView and the prefab
	/// name it looks up under Prefabs/Views; with no prefab of that name, open builds an empty
	/// object and only adds the view component to it.
	/// </summary>
	public const string SPLASH = "Splash";
	public const string INTRO_CUTSCENE = "IntroCutscene";
	public const string MAIN_MENU = "MainMenu";
	public const string MAIN_MENU_HUD = "MainMenuHud";
	public const string LEVEL_SELECT = "LevelSelect";
	public const string SETTINGS = "Settings";
	public const string IAP_SCREEN = "IAPScreen";
	public const string SALE_PROMOTION = "SalePromotion";
	public const string LOOT_BOX_REWARDS_SCREEN = "LootBoxRewardsScreen";
	public const string LOGIN_BONUS_POPUP = "LoginBonusPopup";
	public const string DAILY_CHALLENGE_POPUP = "DailyChallengePopup";
	public const string CURRENCY_CONVERSION_POPUP = "CurrencyConversionPopup";
	public const string GENERIC_POPUP_CHOICE = "GenericPopupChoice";
	/// <summary>
	/// TutorialGameplayState fetches this view through getView to restore its alpha and
	/// interactivity.
	/// </summary>
	public const string GAME_HUD = "GameHud";
	public const string GAME_COUNT_DOWN = "GameCountDown";
	public const string PAUSE_SCREEN = "PauseScreen";
	public const string TRANSITION_MAP_SCREEN = "TransitionMapScreen";
	public const string CONTINUE = "Continue";
	public const string GAMEOVER = "GameOver";
	public const string GAME_COMPLETE = "GameComplete";
}
