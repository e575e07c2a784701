using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stays on an active object and shows or hides its Panel: yes and no for a Response, ok for a Dialog.
/// </summary>
public class UIPopup : Service<UIPopup>
{
	public Image Icon;
	public Text Title;
	public Text Message;

	public GameObject Panel;
	public Button Yes;
	public Button No;
	public Button Ok;

	public Action<bool> OnConfirm;

	#region Behaviours

	private void Awake()
	{
		Yes.onClick.AddListener(() => confirm(true));
		No.onClick.AddListener(() => confirm(false));
		Ok.onClick.AddListener(() => Panel.SetActive(false));

		Panel.SetActive(false);
	}

	#endregion

	public void Show(UIPopupType type)
	{
		Yes.gameObject.SetActive(type == UIPopupType.Response);
		No.gameObject.SetActive(type == UIPopupType.Response);
		Ok.gameObject.SetActive(type == UIPopupType.Dialog);

		Panel.SetActive(true);
	}

	private void confirm(bool state)
	{
		Panel.SetActive(false);

		if (OnConfirm != null)
		{
			OnConfirm(state);
		}
	}
}
