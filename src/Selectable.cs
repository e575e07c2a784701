/*
 * Abstract base for selectable UI items that wraps an optional Unity UI Selectable and exposes
 * selection state and callbacks, which this class itself never raises.
 */
using System;

using UnityEngine;

public abstract class Selectable : MonoBehaviour
{
	[SerializeField]
	protected UnityEngine.UI.Selectable selectable;

	public System.Action OnSelected;
	public System.Action OnUnselected;

	#region Public Property

	public bool IsInteractable
	{
		get
		{
			// With no Selectable assigned, the item counts as interactable.
			return selectable == null || selectable.IsInteractable();
		}
	}

	public bool IsSelected
	{
		get; protected set;
	}
	#endregion
}
