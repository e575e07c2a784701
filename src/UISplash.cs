/*
 * Splash screen that waits Time seconds, 0.5 by default, then switches the UIScene service to the
 * Intro scene.
 */
using System.Collections;

using UnityEngine;

public class UISplash : MonoBehaviour 
{
	public float Time = 0.5f;

	#region Behaviours

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(Time);
		next();
	}

	#endregion

	private void next()
	{
		Service<UIScene>.Instance.Scene = UIScenes.Intro;
	}
}
