/*
 * Shows the in-app purchase screen. Its exit button closes the screen and returns to flashlight
 * selection, and OnPurchaseButtonPressed shows the screen's overlay and starts a purchase of the
 * given product id.
 */
using UnityEngine;
using DG.Tweening;
using GameDataEditor;
using EasyMobile;

public class StoreState : ZennoMexState 
{
	private IAPScreen m_iapScreen;
	
	public override void enter() 
	{
		m_iapScreen = m_viewController.open<IAPScreen>(ViewDefinition.IAP_SCREEN);
		m_iapScreen.exitButtonAction += OnExitButton;
	}
	
	public override void exit()
	{
	}
	
	private void OnExitButton()
	{
		// The handler removes itself here, because exit does nothing.
		m_iapScreen.exitButtonAction -= OnExitButton;
		m_viewController.close(ViewDefinition.IAP_SCREEN);
		m_stateController.changeState(StateDefinition.FLASHLIGHT_SELECT);
	}
	
	public void OnPurchaseButtonPressed(string p_iap)
	{
		m_iapScreen.showOverlay();

		InAppPurchasing.Purchase(p_iap);
	}
}
