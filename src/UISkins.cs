/*
 * Abstract skin store screen: on first enable it creates one CollectableView per Database
 * collectable inside Container and routes each selection to the subclass's onItemChange. popup
 * shows the item in the shared UIPopup, either as a buy question or, for an item already bought,
 * as a dialog after raising OnBought. A yes answer goes through CoinsManager.BuyItem; success
 * marks the data bought and notifies its views and OnBought subscribers, while failure shows a
 * not-enough-coins dialog.
 */
using System;

using UnityEngine;

public abstract class UISkins : UIButton
{
	public string SelectedMessage = "This item is already active.";

	protected CollectableView selected;

	public GameObject Container;
	public GameObject CollectablePrefab;

	public Action<Data> OnBought;

	private bool isListed;

	#region Behaviours

	protected override void Awake()
	{
		base.Awake();
		
		if (Container == null) Debug.LogError("Container was not set in Editor.");
		if (CollectablePrefab == null) Debug.LogError("CollectablePrefab was not set in Editor.");
	}

	void OnEnable()
	{
		// Items are listed on the first enable only.
		if (isListed) return;
		isListed = true;

		for (int i = 0; i < Service<Database>.Instance.Collectables.Count; i++)
		{
			CollectableView item = Container.InstantiateInside<CollectableView>(CollectablePrefab);
			// If the new item is appended last, index childCount - 2 moves it in front of the
			// previous last child; with 3 children it goes to index 1.
			item.transform.SetSiblingIndex(Container.transform.childCount - 2);
			item.Data = Service<Database>.Instance.Collectables[i];
			item.OnSelected += onItemChange;
		}
	}

	#endregion

	protected abstract void onItemChange(CollectableView view);

	protected void popup(CollectableView view)
	{
		Service<UIPopup>.Instance.Icon.sprite = view.Data.Icon;
		Service<UIPopup>.Instance.Title.text = view.Data.Name;

		if (!view.Data.IsBought)
		{
			// A cost of 1 gives "coin", and any other cost gives "coins".
			Service<UIPopup>.Instance.Message.text =
				string.Format(view.Data.Description +
					"\n\nWanna buy this for <color=#FFD000>{0}</color> coin{1}?",
					view.Data.Cost,
					view.Data.Cost == 1 ? string.Empty : "s"
				);

			// Subscribed for each popup and removed first thing in onConfirm, so each answer is
			// handled once.
			Service<UIPopup>.Instance.OnConfirm += onConfirm;

			Service<UIPopup>.Instance.Show(UIPopupType.Response);
		}
		else
		{
			// Raised with selected rather than view, so selected must already point at this view;
			// UISkinsThin sets it just before calling popup.
			if (OnBought != null) OnBought(selected.Data);
			Service<UIPopup>.Instance.Message.text =
				string.Format("{0}\n\n{1}",
					view.Data.Description,
					string.IsNullOrEmpty(view.Data.SelectedMessage) ? SelectedMessage : view.Data.SelectedMessage
				);

			Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
		}
	}

	protected virtual void onConfirm(bool state)
	{
		Service<UIPopup>.Instance.OnConfirm -= onConfirm;

		if (state)
		{
			// BuyItem saves the new balance and refuses when coins are short.
			if (Service<CoinsManager>.Instance.BuyItem(selected.Data.Cost))
			{
				selected.Data.IsBought = true;
				// Changed notifies every view bound to this data.
				selected.Data.Changed();
				if (OnBought != null) OnBought(selected.Data);
			}
			else
			{
				Service<UIPopup>.Instance.Icon.sprite = selected.Data.Icon;
				Service<UIPopup>.Instance.Title.text = selected.Data.Name;
				Service<UIPopup>.Instance.Message.text = string.Format("{0}\n\nYou don't have enough coins! :(", selected.Data.Description);

				Service<UIPopup>.Instance.Show(UIPopupType.Dialog);
			}
		}
	}
}
