/*
 * Watches the screen size through a TickService job, registered in Awake and removed in OnDestroy,
 * that runs every 60th tick and raises OnChanged when the width or height differs from the last
 * recorded values.
 */
using System;

using UnityEngine;

public class TickScreenSize : Service<TickScreenSize>
{
	private TickJob job;

	private int screenWidthLast;
	private int screenHeightLast;

	public Action OnChanged;

	#region Behaviours

	private void Awake() 
	{
		job = new TickJob 
		{
			Action = action,
			Ticks = 60
		};
		
		TickService.Add(job);
	}
	
	private void OnDestroy()
	{
		TickService.Remove(job);
	}
	
	#endregion

	private void action()
	{
		// With no listener the recorded size is not updated, and it starts at 0 by 0, so the first
		// check after a listener subscribes fires OnChanged.
		if (OnChanged == null) return;
		if (Screen.width != screenWidthLast || Screen.height != screenHeightLast)
		{
			screenWidthLast = Screen.width;
			screenHeightLast = Screen.height;

			OnChanged();
		}
	}
}
