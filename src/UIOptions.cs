/*
 * Flips a paused flag on each click and reports it through OnToggle.
 */
using System;

public class UIOptions : UIButton
{
	private bool paused;

	public Action<bool> OnToggle;

	protected override void onClick()
	{
		paused = !paused;

		if (OnToggle != null)
		{
			OnToggle(paused);
		}
	}
}
