/*
 * Keeps the player's coin balance in memory, loaded from INTRASERVICE on Awake and written back
 * through Save, and raises OnCoinsUpdated when it changes. The balance grows from rewarded video
 * results and is reloaded from the store after a redeem. BuyItem deducts and saves in one call,
 * while AddCoins leaves saving to its caller.
 */
using System;

using UnityEngine;

public class CoinsManager : Service<CoinsManager>
{
	public System.Action<int> OnCoinsUpdated = delegate(int coinsAmount) { };

	public int coinsAmount
	{
		get;
		protected set;
	}

	void Awake()
	{

		coinsAmount = INTRASERVICE.Cash_GetAppAmount();
        OnCoinsUpdated(coinsAmount);

		INTRASERVICE.DelegateAdvertise += OnVideoAdResult;
		INTRASERVICE.DelegatePurchase += PurchaseCallback;
	}

	private void PurchaseCallback(CTE.InAPP_CODE code, KEY.InAPP_ITEM item)
	{
		if (code == CTE.InAPP_CODE.CB_STORE_REDEEM)
		{
			// A redeem replaces the in-memory balance with the stored amount rather than adding to
			// it.
			coinsAmount = INTRASERVICE.Cash_GetAppAmount();
			OnCoinsUpdated(coinsAmount);
		}
	}

	private void OnVideoAdResult(CTE.ADVERTISE_CODE code)
	{
		if (code == CTE.ADVERTISE_CODE.VIDEO_REWARD_OK)
		{
			// The reward size comes from the Database purchase whose Id is watchvideo, and the new
			// balance is saved at once.
			AddCoins(Service<Database>.Instance.Purchases.Find(p => p.Id == "watchvideo").Coins);
			Save();
		}
	}

	public void AddCoins(int amount)
	{
		coinsAmount += amount;
        if (OnCoinsUpdated != null) OnCoinsUpdated(coinsAmount);
	}

	public void Save()
	{
		INTRASERVICE.Cash_SetAppAmount(coinsAmount);
	}

	public bool BuyItem(int price)
	{
		if (Application.isEditor)
		{
			// In the editor the price is credited first, so the check below always passes and the
			// balance ends unchanged: 10 coins and a price of 30 give 40, then 10.
			coinsAmount += price;
		}

		if (price > coinsAmount) return false;

		coinsAmount -= price;
		Save();
        OnCoinsUpdated(coinsAmount);
        return true;
	}
}
