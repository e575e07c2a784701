using System.Collections;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pans a horizontal content strip so that the selected item of a Switcher lines up with an anchor
/// point. Awake links to the Switcher and derives a scale from the canvas reference height over the
/// screen height. Each selection sets a target x and restarts a coroutine that moves Content toward
/// it proportionally each frame until it is close enough or no longer closing in.
/// </summary>
public class UISwitchPan : MonoBehaviour
{
	private CanvasScaler canvasScaler;

	private float target;
	
	private float scale;
	private float distance;

	public Switcher Switcher;
	public RectTransform Content;

	public PanAnchor Anchor;

	public float Speed = 10f;

	#region Behaviours

	private void Awake() 
	{
		if (Switcher == null)
		{
			Switcher = GetComponent<Switcher>();
		}

		if (Switcher == null) Debug.LogError("Switcher was not set in Editor.");
		if (Content == null) Content = GetComponent<RectTransform>();
		if (Content == null) Debug.LogError("Content was not set in Editor.");
		
		//	Link...
		Switcher.OnSelected += onSelection;

		//	Estimate vertical scale...
		canvasScaler = this.GetTopComponentInParent<CanvasScaler>();
		// Converts screen pixels to canvas units: a reference height of 1920 on a 960-pixel screen
		// gives 2.
		scale = canvasScaler.referenceResolution.y / Screen.height;
	}

	#endregion

	private void onSelection(Selectable selectable)
	{
		// Anchor's integer value over 2 picks a fraction of the scaled width; a value of 1 gives
		// the middle.
		float center = (Screen.width * scale) * ((int)Anchor / 2f);

		target = -(selectable.transform as RectTransform).anchoredPosition.x + center;
		
		// Each selection stops the centering still running and starts it afresh.
		StopAllCoroutines();
		distance = 0.0f;
		StartCoroutine(onCentering());
	}

	private IEnumerator onCentering()
	{
		//	Proportional gain...
		while (true)
		{
			Vector3 pos = Content.anchoredPosition;

			float remaining = target - pos.x;
			
			float remainingAbs = Mathf.Abs(remaining);
			float distanceAbs = Mathf.Abs(distance);
			// Stops within 0.2 units, or when the gap is larger than it was on the previous frame,
			// which catches overshoot.
			if ((distanceAbs > 0.2f && distanceAbs < remainingAbs) || remainingAbs < 0.2f)
			{
				distance = 0.0f;

				yield break;
			}
			else
			{
				distance = remaining;
			}

			// Moves a Speed times deltaTime share of the gap: a gap of 100 with Speed 10 and 0.016
			// s moves 16.
			pos.x += remaining * Speed * Time.deltaTime;

			Content.anchoredPosition = pos;

			yield return null;
		}
		
	}
}
