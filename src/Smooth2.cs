/*
 * Two-component version of the float smoother written with Lerp: each call pulls the stored speed
 * toward the remaining gap, steps current by speed times factor, then decays the speed.
 */
using UnityEngine;

public class Smooth2 
{
	private Vector2 speed;
	
	#region Public

	public Vector2 Calc(Vector2 target, Vector2 current, float time)
	{
		float factor = Mathf.Clamp(time, 0.001f, 1f);
		Vector2 _target = target - current;

		speed = Vector2.Lerp(speed, _target, factor);
		current += speed * factor;
		// A Lerp toward zero equals speed times (1 - factor), matching the float version's decay.
		speed = Vector2.Lerp(speed, Vector2.zero, factor);
		
		return current;
	}
	
	#endregion
}
