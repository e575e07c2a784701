/*
 * Abstract button wrapper that finds the Button on its own object when none is assigned and, in
 * Awake, hooks the subclass's onClick and then the public OnClick event to it.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public abstract class UIButton : MonoBehaviour
{
	[SerializeField]
	protected Button button;

	public Action<UIButton> OnClick;

	#region Behaviours

	/// <summary>
	/// Subclasses that override Awake must call base.Awake, or no listener is added.
	/// </summary>
	protected virtual void Awake()
	{
		if (button == null)
		{
			button = GetComponent<Button>();
		}
		
		if (button != null)
		{
			// Added in this order, so the subclass handler runs before OnClick subscribers.
			button.onClick.AddListener(onClick);
			button.onClick.AddListener(onAction);
		}
		else
			Debug.LogError("Button was not set in Editor.");
	}
	#endregion

	protected abstract void onClick();

	private void onAction()
	{
		if (OnClick != null)
		{
			OnClick(this);
		}
	}
}
