/*
 * Boots the game repeatedly against one save, changing PlayerData and calling DataController.save
 * between boots, then checks what the next boot loads.
 */
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 2: progress is kept as JSON in PlayerPrefs and read back on the next start.
/// </summary>
public class SaveTests
{
	[Fact]
	public void saveWrittenByOneStartIsReadByTheNext()
	{
		TestGame.freshSave();
		ApplicationController app = TestGame.boot();
		app.player().souls = 1234;
		// Changes reach the next boot only through this explicit save.
		app.get<DataController>().save();

		app = TestGame.boot();

		Assert.True(app.get<DataController>().m_dataLoaded);
		Assert.Equal(1234, app.player().souls);
	}

	[Fact]
	public void newSaveHasAStateForEveryItemOfTheGameData()
	{
		TestGame.freshSave();
		PlayerData data = TestGame.boot().player();

		// Flashlight keys are compared sorted, so their order does not matter. The other
		// categories are compared by count.
		Assert.Equal(GDEDataManager.GetAllItems<GDEFlashlightData>().Select(x => x.Key).OrderBy(x => x), data.flashlightStates.Select(x => x.id).OrderBy(x => x));
		Assert.Equal(GDEDataManager.GetAllItems<GDECharmData>().Count, data.charmData.charmStates.Count);
		Assert.Equal(GDEDataManager.GetAllItems<GDETreasureData>().Count, data.treasureData.treasureStates.Count);
		Assert.Equal(GDEDataManager.GetAllItems<GDEBestiaryData>().Count, data.beastiaryData.beastiaryStates.Count);
		// MollisFlashlight is already purchased in a new save.
		Assert.True(data.getFlashlightState(GDEItemKeys.Flashlight_MollisFlashlight).purchased);
	}

	[Fact]
	public void saveBelowLevel20OwningTheBlightBladeIsReplaced()
	{
		TestGame.freshSave();
		ApplicationController app = TestGame.boot();
		app.player().souls = 999;
		app.player().getFlashlightState(GDEItemKeys.Flashlight_BlightBlade9000X).purchased = true;
		app.get<DataController>().save();

		PlayerData data = TestGame.boot().player();

		// At a level below 20, owning the blade makes the next boot replace the save: 999 souls
		// become 0 and the blade is unowned.
		Assert.Equal(0, data.souls);
		Assert.False(data.getFlashlightState(GDEItemKeys.Flashlight_BlightBlade9000X).purchased);

		// At level 20 the same ownership survives a boot.
		data.levelData.level = 20;
		data.getFlashlightState(GDEItemKeys.Flashlight_BlightBlade9000X).purchased = true;
		// After the reboot, the live DataController is found through the scene.
		Object.FindObjectOfType<DataController>().save();
		Assert.True(TestGame.boot().player().getFlashlightState(GDEItemKeys.Flashlight_BlightBlade9000X).purchased);
	}

	[Fact]
	public void cloudSaveFallsBackToTheLocalSaveWhenSignInFails()
	{
		TestGame.freshSave();
		ApplicationController app = TestGame.boot();
		app.player().souls = 77;
		DataController data = app.get<DataController>();
		data.save();

		// Cloud save is turned on only after the local save exists. The load still ends loaded,
		// holding the 77 souls saved locally.
		data.m_enableCloudSave = true;
		data.load();

		Assert.True(data.m_dataLoaded);
		Assert.Equal(77, data.playerData.souls);
	}
}
