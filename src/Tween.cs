using System;

using UnityEngine;

/// <summary>
/// Moves its progress toward 1 while on and toward 0 while off, over Duration seconds; Delta is the
/// eased progress.
/// </summary>
public class Tween : MonoBehaviour
{
	[SerializeField]
	private float duration = 1f;

	[SerializeField]
	private EasingType easing;

	private float progress;

	public bool IsOn;

	public Action<Tween> OnTween;

	public float Delta
	{
		get { return EasingHelper.Ease(easing, progress); }
	}

	#region Behaviours

	private void Update()
	{
		float target = IsOn ? 1f : 0f;

		if (progress == target) return;

		progress = Mathf.MoveTowards(progress, target, Time.deltaTime / duration);

		if (OnTween != null)
		{
			OnTween(this);
		}
	}

	#endregion
}
