using UnityEngine;

/// <summary>
/// Skin screen that asks about a skin only when the user picks it, not on the first automatic
/// selection and not when the screen jumps back to the previous skin after a declined or failed
/// purchase. Buying or picking an owned skin equips it through onBought, which records owned and
/// equipped states in INTRASERVICE and updates the Database's selected skin.
/// </summary>
public class UISkinsThin : UISkins
{
	private CollectableView selectedLast;

	private bool backFromLast;
	private bool firstSelected = true;

	#region Behaviours

	private void Start()
	{
		Service<UIScene>.Instance.OnChanged += OnChangedScene;
		OnBought += onBought;
	}

	#endregion

	private void OnChangedScene(UIScenes scene)
	{
		// Clears the jump-back flag on game over so that the next pick shows a popup.
		if (scene == UIScenes.Gameover)
		{
			backFromLast = false;
		}
	}

	/// <summary>
	/// Equips the bought or picked skin: the one equipped before goes back to owned (1), this one to equipped (2).
	/// </summary>
	private void onBought(Data data)
	{
		// The cast requires the data to be a PlayerSkinData.
		PlayerSkinData skin = (PlayerSkinData)data;

		foreach (CollectableData item in Service<Database>.Instance.Collectables)
		{
			PlayerSkinData other = item as PlayerSkinData;
			if (other != null && other != skin && other.IsEquipped)
			{
				INTRASERVICE.Owned_StoreList(other.OwnedItem, 1);
				other.CheckBoughtAndEquipped();
			}
		}

		INTRASERVICE.Owned_StoreList(skin.OwnedItem, 2);
		skin.CheckBoughtAndEquipped();
		Service<Database>.Instance.SelectedPlayerSkin = skin;
	}

	protected override void onClick()
	{
		//	Intentionally Empty...
	}

	protected override void onItemChange(CollectableView view)
	{
		selectedLast = selected;
		selected = view;
		// Example: pick A first, no popup; pick B, popup; decline, so onConfirm sets backFromLast
		// and reselects A, and if that reaches here, A shows no popup.
		if (!backFromLast && !firstSelected)
		{
			popup(view);
		}
		firstSelected = false;
		backFromLast = false;
	}

	protected override void onConfirm(bool state)
	{
		base.onConfirm(state);

		// Still unbought means the answer was no or the coins were short.
		if (!selected.Data.IsBought)
		{
			backFromLast = true;
			if (selectedLast != null) selectedLast.Switch.Select();
		}
	}
}
