/*
 * Shows only the panel indexed by the current UIScenes value, on Awake and on each Scene set, then
 * reports that value through OnChanged.
 */
using System;

using UnityEngine;

public class UIScene : Service<UIScene>
{
	/// <summary>
	/// One panel for each UIScenes value, indexed by it.
	/// </summary>
	[SerializeField]
	private GameObject[] panels;

	/// <summary>
	/// Starts as Splash, so Awake shows panel 0.
	/// </summary>
	private UIScenes scene;

	public Action<UIScenes> OnChanged;

	#region Behaviours

	private void Awake()
	{
		show();
	}

	#endregion

	public UIScenes Scene
	{
		get
		{
			return scene;
		}
		set
		{
			scene = value;
			show();

			if (OnChanged != null)
			{
				OnChanged(scene);
			}
		}
	}

	private void show()
	{
		for (int i = 0; i < panels.Length; i++)
		{
			panels[i].SetActive(i == (int)scene);
		}
	}
}
