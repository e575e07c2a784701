/*
 * Spring-like float smoother whose speed persists between Calc calls, so each instance drives one
 * value.
 */
using UnityEngine;

public class Smooth 
{
	private float speed;

	#region Public

	public float Calc(float target, float current, float time)
	{
		// Time is clamped to 0.001..1, so zero or negative input still moves the value slightly.
		float factor = Mathf.Clamp(time, 0.001f, 1f);
		float _target = target - current;
		
		// With target 10, current 0 and time 0.5, speed becomes 5 and current 2.5, and then speed
		// decays to 2.5 for the next call.
		speed += (_target - speed) * factor;
		current += speed * factor;
		speed -= speed * factor;

		return current;
	}

	#endregion
}
