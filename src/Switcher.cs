using System;

using UnityEngine;

/// <summary>
/// Keeps one Switch of its children selected; the first one is selected when the list is first shown.
/// </summary>
public class Switcher : MonoBehaviour
{
	private Switch selected;

	public Action<Selectable> OnSelected;

	#region Behaviours

	private void Start()
	{
		Switch first = GetComponentInChildren<Switch>();

		if (selected == null && first != null)
		{
			first.Select();
		}
	}

	#endregion

	public void Select(Switch item)
	{
		if (selected != null && selected != item)
		{
			selected.SetSelected(false);
		}

		selected = item;
		item.SetSelected(true);

		if (OnSelected != null)
		{
			OnSelected(item);
		}
	}
}
