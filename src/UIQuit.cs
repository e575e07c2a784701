/*
 * Raises OnQuit on each click, and does nothing while no listener is set.
 */
using System;

public class UIQuit : UIButton
{
	public Action OnQuit;

	protected override void onClick()
	{
		if (OnQuit != null)
		{
			OnQuit();
		}
	}
}
