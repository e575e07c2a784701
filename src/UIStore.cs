/*
 * Coin store screen: on first enable it lists one PurchaseView per Database purchase, remembering
 * the watch-video entry and the first other entry. Selecting an item updates the Price label and
 * the selected field; the button then plays a rewarded video, restores purchases or starts an
 * in-app purchase depending on the selected Id. Store callbacks credit coins and show the result
 * popup, while ad callbacks restore audio volume, hide the video entry when no ad is ready and
 * fall back to the first purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStore : UIButton
{
	private PurchaseView selected;

	public GameObject Container;
	public GameObject PurchasePrefab;
	
	public Text Price;

	private PurchaseView watchVideoItem;
	private PurchaseView firstPurchase;
	private bool isListed;

	#region Behaviours

	protected override void Awake()
	{
		base.Awake();

		if (Price == null) Debug.LogError("Price was not set in Editor.");
		if (Container == null) Debug.LogError("Container was not set in Editor.");
		if (PurchasePrefab == null) Debug.LogError("PurchasePrefab was not set in Editor.");

		INTRASERVICE.DelegatePurchase += OnPurchaseCompleted;

		INTRASERVICE.DelegateAdvertise += OnVideoAdResult;

		Service<UIScene>.Instance.OnChanged += OnSceneChanged;
	}

	#endregion

	private void OnSceneChanged(UIScenes scene)
	{
		// Runs on every scene change so the video entry only shows while an ad is ready.
		if (watchVideoItem != null) watchVideoItem.gameObject.SetActive(INTRASERVICE.AdsVideo_IsReady());
		// The selection moves only when the hidden video entry was the selected one.
		if (!INTRASERVICE.AdsVideo_IsReady() && firstPurchase != null && watchVideoItem.Switch.IsSelected)
		{
			firstPurchase.Switch.Select();
		}
	}

	private void OnVideoAdResult(CTE.ADVERTISE_CODE code)
	{
		// Volume was set to 0 before the ad played; this restores it from the mute setting, with a
		// default of 1 for full volume.
		AudioListener.volume = PlayerPrefs.GetInt(PlayerPrefsKeys.MuteValue, 1);

        // Here the selection moves whenever no ad is ready, whether or not the video entry was
        // selected.
        if (!INTRASERVICE.AdsVideo_IsReady() && firstPurchase != null)
        {
            firstPurchase.Switch.Select();
        }

		watchVideoItem.gameObject.SetActive(INTRASERVICE.AdsVideo_IsReady());
	}

	private void OnPurchaseCompleted(CTE.InAPP_CODE code, KEY.InAPP_ITEM item)
	{
		if (code == CTE.InAPP_CODE.PURCHASE_OK)
		{
			// Credits the coins of the selected entry, so selected must still be the item that
			// started the purchase.
			Service<CoinsManager>.Instance.AddCoins(selected.Data.Coins);
			Service<CoinsManager>.Instance.Save();

			Service<UIPopup>.Instance.Icon.sprite = selected.Data.Icon;
			Service<UIPopup>.Instance.Title.text = selected.Data.Name;
			Service<UIPopup>.Instance.Message.text = string.Format("Purchase completed! Thank you!!");
			Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
		}
		// Loading is dismissed for every code, success or not.
		Service<UILoading>.Instance.Dismiss();
	}

	protected override void onClick()
	{
		if (selected.Data.Id == "watchvideo")
		{
			Service<UILoading>.Instance.Icon.sprite = selected.Data.Icon;
			Service<UIPopup>.Instance.Icon.sprite = selected.Data.Icon;
			// Sound is muted while the ad plays and restored in OnVideoAdResult.
			AudioListener.volume = 0f;
			INTRASERVICE.AdsVideo_Play(0);
		}
		else
		if (selected.Data.Id == "restorepurchases")
		{
			// A successful redeem is handled by CoinsManager, which reloads the balance.
			INTRASERVICE.InApp_Redeem();
		}
		else
		if (!INTRASERVICE.InApp_IsProcessing())
		{
			INTRASERVICE.InApp_Purchase(selected.Data.ItemKey);
			Service<UILoading>.Instance.Icon.sprite = selected.Data.Icon;
			Service<UILoading>.Instance.Show();
		}
	}

	private void OnEnable()
	{
		if (isListed) return;
		isListed = true;

		for (int i = 0; i < Service<Database>.Instance.Purchases.Count; i++)
		{
            PurchaseView item = Container.InstantiateInside<PurchaseView>(PurchasePrefab);
			// Inserts each item before the last existing child, so that trailing child stays at
			// the end; the items are listed on the first enable only.
			item.transform.SetSiblingIndex(Container.transform.childCount - 2);
			item.Data = Service<Database>.Instance.Purchases[i];
			item.OnSelected += onItemChange;

			// firstPurchase is the earliest entry whose Id is not watchvideo, and it is the
			// fallback when no ad is ready.
			if (Service<Database>.Instance.Purchases[i].Id == "watchvideo")
			{
				watchVideoItem = item;
			}
			else if (firstPurchase == null)
			{
				firstPurchase = item;
			}
		}
	}

	private void onItemChange(PurchaseView view)
	{
		// Entries priced 0 hide the label; the watchvideo entry then overrides it with Watch
		// whatever its price.
		bool isCash = view.Data.Price > 0;
		
		if (isCash) Price.text = string.Format("{0} {1}", view.Data.Currency, view.Data.Price);
		Price.gameObject.SetActive(isCash);

		if (view.Data.Id == "watchvideo")
		{
			Price.text = "Watch";
			Price.gameObject.SetActive(true);
		}
		
		selected = view;
	}
}
