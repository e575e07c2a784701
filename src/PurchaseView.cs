using System;

using UnityEngine;
using UnityEngine.UI;

public class PurchaseView : View<PurchaseData>
{
	public Switch Switch;
	public Text Name;
	public Image Icon;

	public Action<PurchaseView> OnSelected;

	#region Behaviours

	private void Awake()
	{
		Switch.OnSelected += () => { if (OnSelected != null) OnSelected(this); };
	}

	#endregion

	protected override void onAdded(Data data)
	{
		onChanged(data);
	}

	protected override void onChanged(Data data)
	{
		Name.text = Data.Name;
		Icon.sprite = Data.Icon;
	}
}
