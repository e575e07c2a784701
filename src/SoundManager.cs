/*
 * Crossfades the menu and gameplay music through a Tween and plays one-shot effects. Awake stores
 * each music source's inspector volume as its maximum and subscribes to the Tween. PlayMenuMusic
 * and PlayGameplayMusic only switch Tween.IsOn, and each tweening callback sets the menu volume to
 * Delta of its maximum and the gameplay volume to the remaining share of its own.
 */
using UnityEngine;

public class SoundManager : Service<SoundManager> {

    #region Private Fields

    private float menuVolume;

    private float gameplayVolume;

    public Tween Tween;

    #endregion Private Fields

    #region Inspector
    [SerializeField]
    private AudioSource menuMusic;

    [SerializeField]
    private AudioSource gameplayMusic;

    [SerializeField]
    private float crossFadeSpeed;
    [SerializeField]
    private AudioSource collisionSound;

    [SerializeField]
    private AudioSource sonarSound;

    [SerializeField]
    private AudioSource batFlapSound;
    
    #endregion Inspector

    #region Unity Methods
    private void Awake()
    {
        menuVolume = menuMusic.volume;
        gameplayVolume = gameplayMusic.volume;


        // Falls back to a Tween on the same object when none was assigned.
        if (this.Tween == null) {
            this.Tween = GetComponent<Tween>();
        }

        if (this.Tween != null) {
            this.Tween.OnTween+=tweening;
        }else{
            Debug.LogError("Tween was not set in Editor.");
        }
    }
    /// <summary>
    /// Unsubscribes so the Tween no longer calls back into a destroyed manager.
    /// </summary>
    private void OnDestroy() {
		if (this.Tween != null) {
			this.Tween.OnTween-=tweening;
		}
    }
    #endregion Unity Methods

    #region Public Methods
    public void PlayMenuMusic()
    {
        this.Tween.IsOn = true;
    }

    public void PlayGameplayMusic()
    {
        this.Tween.IsOn = false;
    }
    #endregion Public Methods

    #region Protected methods

    protected virtual void tweening(Tween tween){
        // For example, a Delta of 0.25 with stored volumes of 0.8 and 0.6 gives a menu volume of
        // 0.2 and a gameplay volume of 0.45.
        menuMusic.volume = Mathf.Lerp(0f, menuVolume, tween.Delta);
        gameplayMusic.volume = Mathf.Lerp(0f, gameplayVolume, 1f - tween.Delta);
    }
    #endregion Protected methods

    public void PlayCollisionSound()
    {
        collisionSound.Play();
    }

    public void PlaySonarSound()
    {
        sonarSound.Play();
    }

    public void PlayBatFlap()
    {
        batFlapSound.Play();
    }

    public void StopBatFlap()
    {
        batFlapSound.Stop();
    }
}
