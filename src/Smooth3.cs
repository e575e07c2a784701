/*
 * Three-component version of the float smoother written with Lerp: each call pulls the stored
 * speed toward the remaining gap, steps current by speed times factor, then decays the speed.
 */
using UnityEngine;

public class Smooth3 
{
	private Vector3 speed;
	
	#region Public

	public Vector3 Calc(Vector3 target, Vector3 current, float time)
	{
		float factor = Mathf.Clamp(time, 0.001f, 1f);
		Vector3 _target = target - current;

		speed = Vector3.Lerp(speed, _target, factor);
		current += speed * factor;
		// A Lerp toward zero equals speed times (1 - factor), matching the float version's decay.
		speed = Vector3.Lerp(speed, Vector3.zero, factor);
		
		return current;
	}
	
	#endregion
}
