/*
 * Keeps the camera following the player along x at a fixed offset, easing toward it each frame
 * while holding y at the offset height.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

    [SerializeField]
    private Vector3 offset;
    [SerializeField]
    private float speed;

    private Vector3 newPos;

    private void Start()
    {
        // offset.x scales with the screen aspect ratio divided by 1.7777778; for example, an
        // aspect ratio of 1.5 gives a factor of about 0.84.
        offset.x *= (((float)Screen.width)/Screen.height)/1.7777778f;
    }

    private void Update () 
    {
        // Lerping by deltaTime times speed closes that fraction of the gap each frame, so a higher
        // speed follows the player more tightly.
        newPos = Vector3.Lerp(transform.localPosition, Service<Player>.Instance.transform.localPosition + offset, Time.deltaTime * speed);
        newPos.y = offset.y;
        transform.localPosition = newPos;
	}
}
