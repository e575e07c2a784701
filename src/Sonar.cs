using UnityEngine;

/// <summary>
/// This class is responsible for Sonar Flash. All the variables can be modified by from the inspector.
/// Light configuration and modification based on activation.
/// </summary>
public class Sonar : MonoBehaviour
{
    #region Variables
    [SerializeField]
    protected Light baseLight;

    [SerializeField]
    protected Light spotlight;

    [SerializeField]
    protected float activatedLightAngle = 180f;

    [SerializeField]
    protected float activatedRange = 200f;

    [SerializeField]
    protected Color activatedAmbientColor = Color.white;

    protected float deactivatedLightAngle;

    protected float deactivatedRange;

    protected Color deactivatedAmbientColor;

    private float timer = 0f;

    // Duration of the expansion and deflection
    public float time = 1;

    // Configure it in the editor
    public AnimationCurve ambientCurve;
    public AnimationCurve lighCurve;
    public AnimationCurve spotCurve;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        // Spolight default angle
        deactivatedLightAngle = spotlight.transform.localRotation.eulerAngles.y;
        // Set the default normal light
        deactivatedRange = baseLight.range;
        // Set the original default light for after the Sonar flash
        deactivatedAmbientColor = RenderSettings.ambientLight;
    }
    void Update ()
    {
        if (Service<GameManager>.Instance.currentState == GameStates.Pause)
            return;

        if (!IsActivated)
            return;

        // A time of zero or less falls back to a one second flash.
        timer += time > 0 ? (Time.deltaTime / time) : Time.deltaTime;
        // Set light's range on the fly
        baseLight.range = Mathf.Lerp(deactivatedRange, activatedRange, lighCurve.Evaluate(timer));
        // Set ambient light on the fly
        RenderSettings.ambientLight = Color.Lerp(deactivatedAmbientColor, activatedAmbientColor, ambientCurve.Evaluate(timer));
        // Update the spotlight on the fly
        spotlight.transform.localRotation = Quaternion.Euler(new Vector3(0, Mathf.Lerp(deactivatedLightAngle, activatedLightAngle, spotCurve.Evaluate(timer)), 0));

        // The curves are read for timer values from 0 to 1; past 1 the flash ends and the lights
        // stay at the last values set.
        if (timer > 1)
        {
            timer = 0;

            IsActivated = false;
        }
    }
    #endregion

    #region Methods
    public bool IsActivated;

    public void Activate()
    {
        Service<SoundManager>.Instance.PlaySonarSound();

        IsActivated = true;
    }
    #endregion Methods

}
