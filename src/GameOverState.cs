/*
 * Opens the game over screen, unless this entry hits the death count for an ad. On every
 * DEATH_COUNT_TO_SHOW_AD-th counted death without ads removed and with an ad ready, it shows an
 * interstitial first and opens the screen from the ad's completion handler.
 */
using UnityEngine;
using GameDataEditor;
using EasyMobile;

public class GameOverState : ZennoMexState 
{
	public const int DEATH_COUNT_TO_SHOW_AD = 2;
	
	/// <summary>
	/// Counts entries over the state's lifetime and is reset only when an ad is actually shown, so
	/// a death with no ad ready tries again next time.
	/// </summary>
	private int m_deathCount;	
	
	private GameOverScreen m_gameOverScreen;
	private bool m_showingInterstitialAd;
	
	public override void enter() 
	{
		m_deathCount ++;
		m_showingInterstitialAd = false;
		m_gameOverScreen = null;
		
		DataController dataController = m_controller.GetComponent<DataController>();
		PlayerData playerData = dataController.playerData;

		// Subscribed on every enter and removed in exit.
		EasyMobile.Advertising.InterstitialAdCompleted += InterstitialAdCompleteHandler;

		if(m_deathCount >= DEATH_COUNT_TO_SHOW_AD && !playerData.adsRemoved)
		{
			if (EasyMobile.Advertising.IsInterstitialAdReady())
			{
				m_deathCount = 0;
				m_showingInterstitialAd = true;
				EasyMobile.Advertising.ShowInterstitialAd();
			}
		}
		
		if(!m_showingInterstitialAd)
		{
			openGameOverScreen();
		}
	}
	
	public override void exit()
	{
		EasyMobile.Advertising.InterstitialAdCompleted -= InterstitialAdCompleteHandler;
		m_viewController.close(ViewDefinition.GAMEOVER);
	}
	
	private void InterstitialAdCompleteHandler(InterstitialAdNetwork p_network, AdLocation p_location)
	{
		m_showingInterstitialAd = false;
		openGameOverScreen();
	}
	
	private void openGameOverScreen()
	{
		// Keeps the screen from opening twice in the same visit.
		if(m_gameOverScreen == null) 
		{
			m_gameOverScreen = m_viewController.open<GameOverScreen>(ViewDefinition.GAMEOVER);
		}
	}
}
