using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stays on an active object and shows or hides its Panel.
/// </summary>
public class UILoading : Service<UILoading>
{
	public Image Icon;

	public GameObject Panel;

	#region Behaviours

	private void Awake()
	{
		Panel.SetActive(false);
	}

	#endregion

	public void Show()
	{
		Panel.SetActive(true);
	}

	public void Dismiss()
	{
		Panel.SetActive(false);
	}
}
