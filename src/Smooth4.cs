/*
 * Four-component version of the float smoother written with Lerp: each call pulls the stored speed
 * toward the remaining gap, steps current by speed times factor, then decays the speed.
 */
using UnityEngine;

public class Smooth4
{
	private Vector4 speed;
	
	#region Public

	public Vector4 Calc(Vector4 target, Vector4 current, float time)
	{
		float factor = Mathf.Clamp(time, 0.001f, 1f);
		Vector4 _target = target - current;
		
		speed = Vector4.Lerp(speed, _target, factor);
		current += speed * factor;
		// A Lerp toward zero equals speed times (1 - factor), matching the float version's decay.
		speed = Vector4.Lerp(speed, Vector4.zero, factor);
		
		return current;
	}
	
	#endregion
}
