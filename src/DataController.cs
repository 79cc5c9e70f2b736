using UnityEngine;

/// <summary>
/// Keeps player progress as JSON in PlayerPrefs under player_data_file, with an optional cloud path
/// that falls back to the local save on any failure.
/// </summary>
public class DataController : Controller
{
	[SerializeField]
	protected string player_data_file = "player-data-v0.1";
	public bool m_enableCloudSave = false;
	public bool m_resetData = false;
	public bool m_unlockAll = false;

	public PlayerData playerData;

	[HideInInspector]
	public bool m_dataLoaded = false;

	private EasyMobile.SavedGame m_savedGame;

	private GenericPopupChoice m_popup;

	public void OpenSavedGame()
	{
		m_popup.setPopupInfo("Save Game", "Opening Saved Game", false);
		// The file name doubles as the PlayerPrefs key and the cloud save name, so renaming it
		// orphans both existing saves.
		EasyMobile.GameServices.SavedGames.OpenWithAutomaticConflictResolution(player_data_file, OnOpenSavedGame);
	}
	
	public void OnOpenSavedGame(EasyMobile.SavedGame p_saveGame, string p_error)
	{
		if (string.IsNullOrEmpty(p_error))
		{
			m_savedGame = p_saveGame;
			ReadSavedGame();
     				m_popup.setPopupInfo("Open Successful", "Now Reading Save Game...", false);
		}
		else
		{
			m_popup.setPopupInfo("Error Opening Game", p_error, false);
			// Every cloud failure ends in openLocalSave, so the player always gets some data to
			// play with.
			openLocalSave ();
		}
	}
	
	private void ReadSavedGame()
	{
		if (m_savedGame.IsOpen)
		{
			EasyMobile.GameServices.SavedGames.ReadSavedGameData(m_savedGame, SyncPlayerDataWithSavedGame);
		}
		else
		{
			m_popup.setPopupInfo("Error Reading", "Saved Game is not open.", false);
			openLocalSave ();
		}
	}
	
	private void SyncPlayerDataWithSavedGame(EasyMobile.SavedGame p_savedGame, byte[] p_data, string p_error)
	{
		if (string.IsNullOrEmpty (p_error)) {
			// An empty cloud payload means no save exists yet, so a fresh PlayerData is written
			// back, and success then reopens the save and reads it again.
			if (p_data.Length > 0) {
				m_dataLoaded = true;
				// Encoding must match WriteSavedGame, which also uses ASCII; any non-ASCII text in
				// the JSON comes back as '?'.
				string data = System.Text.Encoding.ASCII.GetString (p_data);
				m_popup.setPopupInfo ("Reading Successful", data, true);
				// Cloud data replaces the local data outright, and initialize is not called on
				// this path.
				playerData = JsonUtility.FromJson<PlayerData> (data);
			} else {
				m_popup.setPopupInfo ("Reading Successful", "No user file, writing new save...", false);
				//No saved data. Create a new PlayerData object.
				playerData = new PlayerData ();
				WriteSavedGame ();
			}
		} else {
			m_popup.setPopupInfo ("Error Reading", p_error, false);
			openLocalSave ();
		}
		
	}
	
	private void WriteSavedGame()
	{
		if (m_savedGame.IsOpen)
		{
			string dataString = JsonUtility.ToJson (playerData);
			byte[] dataByte = System.Text.Encoding.ASCII.GetBytes (dataString);
			EasyMobile.GameServices.SavedGames.WriteSavedGameData(m_savedGame, dataByte, OnSavingComplete);
		}
		else
		{
			m_popup.setPopupInfo("Error Writing", "Saved Game is not open.", false);
			openLocalSave ();
		}
	}
	
	private void OnSavingComplete(EasyMobile.SavedGame p_savedGame, string p_error)
	{
		if(string.IsNullOrEmpty(p_error))
		{
			m_popup.setPopupInfo("Success", "Successfully saved game.", false);
			// Reopening after a write means the next read finds data and loads it instead of
			// writing again.
			OpenSavedGame();
		}
		else
		{
			m_popup.setPopupInfo("Error Saving", p_error, false);
			openLocalSave();
		}
	}
	
	public override void onApplicationAwake()
	{
		base.onApplicationAwake ();
		load ();
	}

	public void load()
	{
		//Load all of our Excel game data
		if(!GameDataEditor.GDEDataManager.Init("gde_data"))
		{
			//if not initialized, then we have an issue loading app and should debug immediately.
			Debug.LogError("Could not load game data correctly!");
			return;
		}
		// Cleared before the local load so callers can wait on the flag; openLocalSave sets it
		// again.
		m_dataLoaded = false;

		if (m_enableCloudSave) {
			m_popup = m_viewController.open<GenericPopupChoice> (ViewDefinition.GENERIC_POPUP_CHOICE);
			EasyMobile.GameServices.UserLoginSucceeded += OnUserLoginSuccessAndroid;
			EasyMobile.GameServices.UserLoginFailed += OnUserLoginFailedAndroid;
			EasyMobile.GameServices.Init ();
			return;
		}
		openLocalSave ();
	}



	private void openLocalSave ()
	{
		//Get the playerprefs data and convert it to the PlayerData object.
		string data = PlayerPrefs.GetString (player_data_file, string.Empty);
		// m_resetData forces fresh data even when a save exists; the fake-data check relies on
		// this to break its own recursion.
		if (string.IsNullOrEmpty (data) || m_resetData) {
			playerData = new PlayerData ();
			data = JsonUtility.ToJson (playerData);
			PlayerPrefs.SetString (player_data_file, data);
		} else {
			playerData = JsonUtility.FromJson<PlayerData> (data);
		}
		// Runs on both fresh and loaded data, before the check below, which reads levelData and
		// flashlight state.
		playerData.initialize ();

		// A save under level 20 that owns this flashlight is treated as invalid and replaced by
		// fresh data in a second pass, which cannot fail the check again unless fresh data itself
		// matches.
		if (checkForFakeData ()) {
			m_resetData = true;
			openLocalSave ();
		} else {
			// Cleared so the next load reads the stored save again instead of resetting it.
			m_resetData = false;
			m_dataLoaded = true;
		}
	}

	private bool checkForFakeData() {
		return playerData.levelData.level < 20 && 
			playerData.getFlashlightState (GameDataEditor.GDEItemKeys.Flashlight_BlightBlade9000X).purchased;
	}
	
	private void OnUserLoginSuccessAndroid()
	{
			//Remove the callback, then continue to our Load.
		EasyMobile.GameServices.UserLoginSucceeded -= OnUserLoginSuccessAndroid;
		EasyMobile.GameServices.UserLoginFailed -= OnUserLoginFailedAndroid;
		OpenSavedGame();
		
	}
	
	private void OnUserLoginFailedAndroid()
	{
			//If login failed, set the popup, open local save and cleanup callback.
		m_popup.setPopupInfo("Error", "Login Failed.", false);
		openLocalSave();
		EasyMobile.GameServices.UserLoginSucceeded -= OnUserLoginSuccessAndroid;
		EasyMobile.GameServices.UserLoginFailed -= OnUserLoginFailedAndroid;
		
	}



	private void OnDisable()
	{
		//Let us save our data when we disable it.
		save ();
	}

	private void OnApplicationClose()
	{
		//Let us save our data when we close it.
		save ();
	}

	private void OnApplicationFocus(bool hasFocus)
	{
		//Let us save our data when we no longer focus the window.
		if (!hasFocus) {
			save ();
		}
	}
	
	/// <summary>
	/// Creates new save data for the player for testing purposes.
	/// </summary>
	public void resetData()
	{
		playerData = new PlayerData ();
		save ();
	}

	/// <summary>
	/// Saves the player data locally as playerprefs.
	/// </summary>
	public void save()
	{
		//If we don't have any player data, do not save it.
		if (playerData == null) {
			return;
		}

		PlayerPrefs.SetString (player_data_file, JsonUtility.ToJson (playerData));
		PlayerPrefs.Save ();
	}
}
