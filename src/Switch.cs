using UnityEngine.UI;

/// <summary>
/// A list item that its Switcher keeps selected; clicking its Button selects it.
/// </summary>
public class Switch : Selectable
{
	#region Behaviours

	private void Awake()
	{
		Button button = selectable as Button;

		if (button != null)
		{
			button.onClick.AddListener(Select);
		}
	}

	#endregion

	public void Select()
	{
		GetComponentInParent<Switcher>().Select(this);
	}

	public void SetSelected(bool state)
	{
		IsSelected = state;

		if (state && OnSelected != null) OnSelected();
		if (!state && OnUnselected != null) OnUnselected();
	}
}
