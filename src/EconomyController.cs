using UnityEngine;

public class EconomyController : ZennoMexController
{

	/// <summary>
	/// Currency IDs as plain strings; nothing here uses them, but changing them changes what other
	/// code matches on.
	/// </summary>
	public const string SOULS_CURRENCY_ID = "Soul";
	public const string ECTOPLASM_CURRENCY_ID = "Ectoplasm";

	public override void initialize()
	{
		base.initialize ();
	}
	
	/// <summary>
	/// Purchases based on using soul amount
	/// </summary>
	/// <param name="price">Price.</param>
	public void purchaseUsingSouls(int p_price, string p_itemType, string p_item)
	{
		PlayerData playerData = m_dataController.playerData;
		// p_itemType and p_item are not used; only the balance changes.
		playerData.souls -= p_price;
	
		//Let DataController save our data
		m_dataController.save ();
	}

	/// <summary>
	/// Purchases based on using ectoplasm amount
	/// </summary>
	/// <param name="price">Price.</param>
	/// <param name="item">Item.</param>
	public void purchaseUsingEctoplasm(int p_price, string p_itemType, string p_item)
	{
		PlayerData playerData = m_dataController.playerData;
		playerData.ectoplasm -= p_price;
		
		//Let DataController save our data
		m_dataController.save ();
	}

	/// <summary>
	/// Adds a soul currency to player profile.
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="item">Reason for gaining.</param>
	public void giveSoulCurrency(int p_amount, string p_reason)
	{
		PlayerData playerData = m_dataController.playerData;
		// Each grant saves right away, so many small grants cause many PlayerPrefs writes.
		playerData.souls += p_amount;
		//Let DataController save our data
		m_dataController.save ();
	}
	
	/// <summary>
	/// Adds ectoplasm currency to player profile.
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="item">Reason for gaining</param>
	public void giveEctoplasmCurrency(int p_amount, string p_reason)
	{
		PlayerData playerData = m_dataController.playerData;
		playerData.ectoplasm += p_amount;
		//Let DataController save our data
		m_dataController.save ();
	}

	/// <summary>
	/// Purchases based on using actual money
	/// </summary>
	/// <param name="amount">If set to <c>true</c> amount.</param>
	public void realMoneyPurchaseSouls(int p_amount)
	{
		//Add souls to our player data
		giveSoulCurrency (p_amount, "IAP");
	}
}
