/*
 * Sends a click on this UI element, or a press of the right arrow key, to Player.UseSonar.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SonarInputHandler : MonoBehaviour, IPointerClickHandler {

    #region Unity Methods
    private void Update()
    {
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			// OnPointerClick does not read its event data, so null is passed.
			OnPointerClick (null);
		}
    }
    #endregion Unity Methods


	#region Implementation

	public void OnPointerClick (PointerEventData data)
	{
		Service<Player>.Instance.UseSonar ();
	}


	#endregion Implementation

}
