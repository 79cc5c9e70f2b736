/*
 * Checks how heart spirits turn into hearts on the menu and how the heart containers draw health
 * and armor, on the menu and during a run. Each test sets the heart data before the menu boots,
 * then reads the drawn HeartView types through shown.
 */
using System.Linq;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 17: heart spirits fill heart containers on the menu; health and armor hearts show on the menu
/// and in the run.
/// </summary>
public class HeartTests
{
	/// <summary>
	/// Lists the heart types in child order, which is the drawing order, so the last entry is the
	/// rightmost heart.
	/// </summary>
	private static HeartType[] shown(HeartContainer p_container)
	{
		return p_container.GetComponentsInChildren<HeartView>().Select(x => x.m_heartType).ToArray();
	}

	[Fact]
	public void heartSpiritsFillTheMenusContainerAndEveryThirdMakesAHeart()
	{
		HeartSpiritRewardPopup reward = null;
		ApplicationController app = MenuScene.boot(p =>
		{
			p.heartData.heartSpirits = 2;
			reward = new GameObject("HeartSpiritRewardPopup").AddComponent<HeartSpiritRewardPopup>();
			reward.initialize();
			// 2 saved plus 2 new gives 4 spirits. The engine run below turns 3 of them into one
			// heart, leaving 1 spirit and one active fragment.
			reward.setHeartSpiritIncrease(2);
		});
		PlayerHeartData hearts = app.player().heartData;
		Assert.Equal("+2 HEART SPIRITS", reward.m_heartSpiritTitle.text);
		Assert.Contains("4 Heart Spirits", reward.m_heartSpiritDescription.text);

		Engine.run(15f);
		MainMenuHud hud = FlashlightTests.screen().mainMenuHud;
		Assert.Equal(4, hearts.hearts);
		Assert.Equal(1, hearts.heartSpirits);
		Assert.Equal(0, hearts.heartSpiritsToBeAdded);
		Assert.Equal(4, shown(hud.m_heartContainer).Length);
		Assert.Equal(1, hud.m_heartPieceContainerEffects.m_heartPieceContainer.GetComponentsInChildren<HeartPieceFragment>().Count(x => x.active));

		// The description counts toward the next heart: 1 spirit saved plus 1 new is 2 of 3.
		reward.setHeartSpiritIncrease(1);
		Assert.Contains("2 of 3 Heart Spirits", reward.m_heartSpiritDescription.text);
		Assert.Contains("1 more", reward.m_heartSpiritDescription.text);
	}

	[Fact]
	public void menuShowsHealthThenArmorHeartsAndCountsThoseBeyondTen()
	{
		MenuScene.boot(p =>
		{
			p.heartData.hearts = 8;
			p.heartData.soulHearts = 4;
		});
		HeartContainer container = FlashlightTests.screen().mainMenuHud.m_heartContainer;

		HeartType[] hearts = shown(container);
		// 8 health plus 4 armor is 12 hearts, and only MAX_HEARTS_TO_DISPLAY are drawn: 8 health
		// and then armor, while the 2 left over show as "x2".
		Assert.Equal(HeartContainer.MAX_HEARTS_TO_DISPLAY, hearts.Length);
		Assert.Equal(8, hearts.Count(x => x == HeartType.HEALTH));
		Assert.Equal(HeartType.ARMOR, hearts.Last());
		Assert.True(container.m_invisibleHeartsDisplay.gameObject.activeSelf);
		Assert.Equal("x2", container.m_invisibleHeartsDisplay.text);
	}

	[Fact]
	public void runStartsWithTheSavedAndCharmHeartsAndSoulHeartsAsArmor()
	{
		ApplicationController app = MenuScene.boot(p =>
		{
			p.heartData.hearts = 4;
			p.heartData.soulHearts = 1;
			p.charmData.getCharmState("beautyCharm").purchased = true;
			p.charmData.getCharmState("beautyCharm").level = 3;
			p.getFlashlightState(GDEItemKeys.Flashlight_MollisFlashlight).charms.Add("beautyCharm");
		});
		// 7 hearts: 6 health, which are the 4 saved plus 2 from the level 3 charm, and 1 armor
		// from the soul heart.
		Assert.Equal(7, shown(FlashlightTests.screen().mainMenuHud.m_heartContainer).Length);

		TestRun.play(app);
		Health health = app.get<GameController>().player.health;
		// One health heart counts as 4 points, so 6 hearts give 24; the single soul heart gives 4
		// armor.
		Assert.Equal(24, health.maxHealth);
		Assert.Equal(24, health.currentHealth);
		Assert.Equal(4, health.currentArmor);
		HeartContainer container = app.get<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD).m_heartContainer;
		Assert.Equal(new[] { HeartType.HEALTH, HeartType.HEALTH, HeartType.HEALTH, HeartType.HEALTH, HeartType.HEALTH, HeartType.HEALTH, HeartType.ARMOR }, shown(container));
		Assert.False(container.m_invisibleHeartsDisplay.gameObject.activeSelf);

		// A touch takes the armor first; the hearts are redrawn with the armor heart at three quarters.
		TestRun.touch(app.spawn(), app.get<GameController>().player);
		Engine.step();
		Assert.Equal(3, health.currentArmor);
		Assert.Equal(24, health.currentHealth);
		HeartView armor = container.GetComponentsInChildren<HeartView>().Last();
		// The sprite index is the quarters left: the armor heart at 3 of 4 shows armorHearts[3],
		// and an untouched health heart shows normalHearts[4].
		Assert.Same(armor.armorHearts[3], armor.GetComponentInChildren<Image>().sprite);
		HeartView heart = container.GetComponentsInChildren<HeartView>().First();
		Assert.Same(heart.normalHearts[4], heart.GetComponentInChildren<Image>().sprite);
	}
}
