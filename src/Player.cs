/*
 * Controls the bat through PlayerStates. None, set by Spawn, ignores input; Idle drifts forward;
 * Up and Down add vertical acceleration in the direction set by touch; Dead hands motion over to a
 * decaying fall. Each unpaused frame turns speed into position within plus or minus maxPositionY
 * and refills the sonar gauge. Hitting an obstacle captures a screenshot and sends GameManager to
 * Die, and once the fall slows the bat asks GameManager for Continue.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
/// <summary>
/// This class represents the Player's Bat
/// </summary>
public class Player : Service<Player>
{
    #region Private Fields
    private PlayerStates currentState;

    #endregion Private Fields

    #region Inspector Methods
    [SerializeField]
    protected Image sonarFillImage;

    [SerializeField]
    protected Vector3 acceleration;

    protected Vector3 speed;

    [SerializeField]
    protected float maxPositionY;

    [SerializeField]
    protected Vector3 maxSpeed;

    /// <summary>
    /// Holds the speed at the moment of death; while Dead, only UpdateDead moves the bat.
    /// </summary>
    protected Vector3 deadSpeed;

    protected int direction;

    [SerializeField]
    protected float startSonarAmount;

    [SerializeField]
    protected float sonarCostPerUse;

    [SerializeField]
    protected float sonarIncreasePerSecond;
    [SerializeField]
    protected float sonarRedZone;

    protected float currentSonar;

    protected  Animator animator;

    protected  Sonar sonar;

    [HideInInspector]
    public Vector3 startPosition;

    protected  CapsuleCollider collider;

    protected  Rigidbody rigidbody;

    #endregion Public Fields

    #region Unity Methods
    
    private void Start()
    {
        sonar = GetComponentInChildren<Sonar>();
        animator = GetComponentInChildren<Animator>();

        // Spawn returns the bat here, and GameManager measures the score from this point.
        startPosition = transform.localPosition;

        collider = GetComponent<CapsuleCollider>();
        rigidbody = GetComponent<Rigidbody>();
    }
    #endregion Unity Methods

    #region Methods

    /// <summary>
    /// This method is called by the GameManager to proceed with state transition
    /// </summary>
    /// <param name="newState">The new state that we want to transition to</param>
    public void ChangeState(PlayerStates newState)
    {
        //Do a premature quit if we are trying to achieve the same state we are in
        if (newState == currentState)
            return;

        // Leaving Dead turns physics off again and resets the rotation, so Move once more drives
        // the bat through its transform.
        switch (currentState)
        {
            case PlayerStates.Dead:
                rigidbody.velocity = Vector3.zero;
                rigidbody.isKinematic = true;
                collider.isTrigger = true;
                transform.rotation = Quaternion.identity;
                break;
        }

        currentState = newState;

        switch (currentState)
        {
            case PlayerStates.Up:
                // set to 1 upon ChangeState(PlayerStates.Up);
                direction = 1;
                break;

            case PlayerStates.Down:
                // set to -1 upon ChangeState(PlayerStates.Down);
                direction = -1;
                break;

            case PlayerStates.Dead:
                // speed is stored in deadSpeed and zeroed, while the rigidbody becomes
                // non-kinematic and the collider solid for the fall.
                deadSpeed = speed;
                speed = Vector3.zero;
                rigidbody.isKinematic = false;
                collider.isTrigger = false;
                break;
        }
    }

    // Update is called once per frame
    private void Update () 
    {
        if (Service<GameManager>.Instance.currentState == GameStates.Pause)
            return;

        UpdateCurrentState();
	}

    /// <summary>
    /// Wrapper for faster switching between states.
    /// </summary>
    private void UpdateCurrentState()
    {
        switch (currentState)
        {
            case PlayerStates.Up:
            case PlayerStates.Down:
                // Up and Down change vertical speed; Idle below keeps speed.y unchanged and only
                // accelerates forward.
                UpdateVerticalSpeed();
                UpdateHorizontalSpeed();
                
                Move();

                UpdateSonarAmount();
                break;

            case PlayerStates.Idle:

                UpdateHorizontalSpeed();

                Move();

                UpdateSonarAmount();
                break;

            case PlayerStates.Dead:
                UpdateDead();
                break;
        }
    }

    private void UpdateSonarAmount()
    {
        // For example, 10 per second over 0.1 s adds 1. The gauge stops at startSonarAmount, and
        // the fill shows the fraction of that maximum.
        currentSonar = Mathf.Clamp(currentSonar + sonarIncreasePerSecond * Time.deltaTime, 0f, startSonarAmount);
        sonarFillImage.fillAmount = currentSonar / startSonarAmount;

        if(currentSonar <= sonarRedZone)
        {
            sonarFillImage.color = Color.red;
        }
        else
        {
            sonarFillImage.color = Color.white;
        }
    }

    private void UpdateVerticalSpeed()
    {
        // A direction of +1 or -1 decides whether acceleration.y lifts or lowers the bat, capped
        // at plus or minus maxSpeed.y.
        speed.y = Mathf.Clamp(speed.y + acceleration.y * direction * Time.deltaTime, -maxSpeed.y, maxSpeed.y);
    }

    private void UpdateHorizontalSpeed()
    {
        speed.x = Mathf.Clamp(speed.x + acceleration.x * Time.deltaTime, -maxSpeed.x, maxSpeed.x);
    }
    private void UpdateDead()
    {
        deadSpeed.y = Mathf.Clamp(deadSpeed.y - acceleration.y * Time.deltaTime, -maxSpeed.y, maxSpeed.y);

        // x loses 3·dt of itself each frame; for example, 10 at a dt of 0.02 becomes 9.4. The
        // upper clamp bound is its own value, so it never grows.
        deadSpeed.x = Mathf.Clamp(deadSpeed.x - deadSpeed.x * 3 * Time.deltaTime, 0, deadSpeed.x);

        Vector3 tempPos = transform.localPosition + deadSpeed * Time.deltaTime;

        // At a vertical bound, the bat is held inside the bound and bounces back at 30% of its
        // vertical speed.
        if (tempPos.y < -maxPositionY || tempPos.y > maxPositionY)
        {
            tempPos.y = Mathf.Clamp(tempPos.y, -maxPositionY, maxPositionY);
            deadSpeed.y *= -0.3f;
        }
        transform.localPosition = tempPos;

        // This runs on every Dead frame while x speed is below 1; GameManager ignores the repeats
        // because it is already in Continue.
        if(deadSpeed.x < 1)
        {
            Service<GameManager>.Instance.ChangeState(GameStates.Continue);
        }
    }

    /// <summary>
    /// Helper method to spawn the player with the proper state
    /// </summary>
    public void Spawn()
    {
        currentSonar = startSonarAmount;

        speed = Vector3.zero;

        transform.localPosition = startPosition;

        // None ignores touch input until GameManager enters Gameplay and sets Idle; if the bat was
        // Dead, this also turns off its fall physics.
        ChangeState(PlayerStates.None);

        // Restores the animation speed that a collision sets to 0.
        animator.SetFloat("speedMultiplier", 1);
    }

    /// <summary>
    /// Check if we get out of the boundaries on Y and cancels vertical speed if so
    /// </summary>
    private void Move()
    {
        Vector3 tempPos = transform.localPosition + speed * Time.deltaTime;


        // Touching a vertical bound stops vertical speed, so the bat stays there until
        // acceleration pulls it away.
        if (tempPos.y < -maxPositionY || tempPos.y > maxPositionY)
        {
            tempPos.y = Mathf.Clamp(tempPos.y, -maxPositionY, maxPositionY);
            // Resets to 0 when in the Top and Bottom
            speed.y = 0;
        }
       
        transform.position = tempPos;
    }
    #endregion Methods

    #region Input Methods
    // STATE UP
    public void OnTouchDown()
    {
        // Input does nothing before the run starts (None) or after death.
        if (currentState != PlayerStates.None && currentState != PlayerStates.Dead)
        {
			Service<SoundManager>.Instance.PlayBatFlap();

            ChangeState(PlayerStates.Up);
        }
    }

    // STATE DOWN
    public void OnTouchUp()
    {
        if (currentState != PlayerStates.None && currentState != PlayerStates.Dead)
        {
			Service<SoundManager>.Instance.StopBatFlap();

            ChangeState(PlayerStates.Down);
        }
    }
    #endregion Input Methods

    #region Custom Methods

    public void UseSonar()
    {
        // Sonar fires only above the red zone, in a live state, and when not already mid-flash.
        // For example, with a red zone of 20, a cost of 30 and a gauge of 25, the gauge drops to
        // -5, which the next UpdateSonarAmount clamps to 0.
        if (currentSonar > sonarRedZone)
        {
            if (currentState == PlayerStates.Idle || currentState == PlayerStates.Up || currentState == PlayerStates.Down)
            {
                if (!sonar.IsActivated)
                {
                    currentSonar -= sonarCostPerUse;
                    sonar.Activate();
                }
            }
        }
    }

    private void OnTriggerEnter(Collider target)
    {
        // The Dead check keeps a second obstacle contact from repeating this, since Die sets the
        // player to Dead at once.
        if (target.tag == "Obstacle" && currentState != PlayerStates.Dead)
        {
            StartCoroutine(TakePhoto());

            Service<SoundManager>.Instance.PlayCollisionSound();
            Service<SoundManager>.Instance.StopBatFlap();
            Service<GameManager>.Instance.ChangeState(GameStates.Die);

            animator.SetFloat("speedMultiplier", 0);
        }
    }

    private IEnumerator TakePhoto()
    {
        // Waiting for the end of the frame lets ReadPixels copy the finished frame.
        yield return new WaitForEndOfFrame();

        // The capture is a square with the shorter screen side. In landscape it is cropped along
        // x, centred on the bat; in portrait it is cropped along y, with the bat 60% up from its
        // bottom. Both are clamped inside the screen.
        int size = Mathf.Min(Screen.width, Screen.height);
        Texture2D texture = new Texture2D(size, size, TextureFormat.RGB24, false);
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.localPosition);

        float yPosition = Mathf.Clamp(pos.y - texture.height*0.6f, 0, Screen.height - size);
        float xPosition = Mathf.Clamp(pos.x - texture.width*0.5f, 0, Screen.width - size);

        // Picks the screenshot area for landscape or portrait
        if(Screen.width > Screen.height)
        {
            texture.ReadPixels(new Rect(xPosition, 0, size, size), 0, 0);
        }
        else
        {
        texture.ReadPixels(new Rect(0, yPosition, size, size), 0, 0);
        }
        texture.Apply();
        
        // Only the latest photo is kept, tagged with the score at death.
        Service<Database>.Instance.Photos.Clear();
        Service<Database>.Instance.Photos.Add(new PhotoData() { Texture = texture, Score = Service<ScoreManager>.Instance.currentScore});
    }

    #endregion Custom Methods

}
