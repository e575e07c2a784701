using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// MonoBehaviour to track touch input from the player and forward
/// presses and releases to the Player
/// </summary>
public class PlayerInputHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    #region Unity Methods
    private void Update()
    {
		// The left arrow mimics holding the screen in the editor; null is passed since there is no
		// pointer event.
		if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			// Forwarded to the player as a touch press, which makes the bat climb.
			OnPointerDown (null);
		} else if (Input.GetKeyUp (KeyCode.LeftArrow)) {
			// Releasing the arrow matches lifting the finger, which makes the bat sink.
			OnPointerUp (null);
		}
    }
    #endregion Unity Methods


	#region Implementation
	/// <summary>
	/// Raises the pointer down event.
	/// </summary>
	/// <param name="data">Data.</param>
	public void OnPointerDown(PointerEventData data)
	{	
		// The player ignores this while in None or Dead.
		Service<Player>.Instance.OnTouchDown();
	}

	/// <summary>
	/// Raises the pointer up event.
	/// </summary>
	/// <param name="data">Data.</param>
	public void OnPointerUp(PointerEventData data)
	{			
		Service<Player>.Instance.OnTouchUp ();
	}
	#endregion Implementation


}
