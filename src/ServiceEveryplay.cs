/*
 * Wraps the Everyplay recording plugin: it relays readiness, recording and upload events, and
 * exposes start, stop, pause, resume, playback and sharing calls. It also runs a hardware test
 * whose state is kept in PlayerPrefs. Start reads the stored status and counters to decide whether
 * a test is still pending. RecStart counts an attempt and starts sampling, and Update averages
 * frame time over SAMPLES frames and counts a pass when the rate reaches MIN_FPS. When the attempt
 * limit is reached without enough passes, FAIL is stored and EveryplayDenied blocks recording.
 * Static fields carry this state between the methods.
 */
using UnityEngine;
using System;

public class ServiceEveryplay : Service<ServiceEveryplay>
{
    //=============================
    // EVERYPLAY HARDWARE PERFORMANCE TEST

    enum TEST_STS { NOT_DONE_YET = 0, OK, FAIL };

    /// <summary>
    /// With ATTEMPTS at 1, a single measured play decides the test. SAMPLES is the number of frames
    /// averaged, and MIN_FPS is the lowest average rate that passes.
    /// </summary>
    const int ATTEMPTS  = 1;
    const int SAMPLES   = 120;
    const int MIN_FPS   = 15;
    
    const string PrefTest = "EveryplayHardwareTest";
    const string PrefCounterTry = "EveryplayHardwareCounterTry";
    const string PrefCounterOk = "EveryplayHardwareCounterOk";

    /// <summary>
    /// Set once the test has failed. It makes IsReady and IsRecordingReady return false, makes
    /// RecStart refuse, and makes RecStop skip the stop call.
    /// </summary>
    static bool    EveryplayDenied = false;

    static int CounterTry = 0;
    static int CounterOk = 0;
    
    /// <summary>
    /// Accumulate frame time and frame count during a measured play. fps_samples is a float and is
    /// compared directly with SAMPLES.
    /// </summary>
    static float   frame_time_sum = 0f;
    static float   fps_samples = 0f;
    //=============================

	static bool isReady = false;

    /// <summary>
    /// Test phase: 0 means no test, 1 means a test is pending until the next RecStart, and 2 means
    /// Update is sampling frames.
    /// </summary>
    static int new_play = 0;

    /// <summary>
    /// Invoked with no arguments when an upload completes; the video id is not passed on.
    /// </summary>
    public System.Action OnUploaded;

    //============================= 
    // EVENTS
	private void Awake()
	{
        Everyplay.RecordingStarted += RecordingStartedDelegate;
        Everyplay.RecordingStopped += RecordingStoppedDelegate;
        // OnReadyForRecording sets isReady, which IsReady, IsRecordingReady and RecStart all
        // require.
        Everyplay.ReadyForRecording += OnReadyForRecording;
        Everyplay.UploadDidComplete += everyplay_UploadDidComplete;

		Debug.Log("* * * (Everyplay) Init ...");
	}

	void OnDestroy()
	{
		// Unsubscribe to the recording start & stop events when this gameobject is destroyed
		Everyplay.RecordingStarted -= RecordingStartedDelegate;
		Everyplay.RecordingStopped -= RecordingStoppedDelegate;
		Debug.Log("* * * (Everyplay) Destroy ...");
	}

    //============================= 
    // CALLBACKS 
    void everyplay_UploadDidComplete(int videoId)
    {
        if (OnUploaded != null) { OnUploaded(); }
    }

    // HARDWARE PERFORMANCE TEST
    void Start()
    {
        // Seeds missing keys, so a first launch reads NOT_DONE_YET and zero counters.
        if ( !PlayerPrefs.HasKey( PrefTest ) )          { PlayerPrefs.SetString( PrefTest, TEST_STS.NOT_DONE_YET.ToString() ); }
        if ( !PlayerPrefs.HasKey( PrefCounterTry ) )    { PlayerPrefs.SetInt( PrefCounterTry, 0 ); }
        if ( !PlayerPrefs.HasKey( PrefCounterOk ) )     { PlayerPrefs.SetInt( PrefCounterOk, 0 ); }                  

        string          answer  = PlayerPrefs.GetString( PrefTest );
        CounterTry              = PlayerPrefs.GetInt( PrefCounterTry );
        CounterOk               = PlayerPrefs.GetInt( PrefCounterOk );

        // Example with ATTEMPTS at 1: on the first launch CounterTry is 0, so new_play becomes 1
        // and the next RecStart is measured. On a later launch CounterTry is 1; if CounterOk is 0,
        // FAIL is stored, and if it is 1, recording stays enabled.
        if ( answer == TEST_STS.NOT_DONE_YET.ToString() )
        {
            if ( CounterTry >= ATTEMPTS )
            {
                if ( CounterOk >= ATTEMPTS )
                {
                    Debug.Log( "* * * (Everyplay) HARDWARE TEST (" + CounterTry + ":" + CounterOk + "): hardware (from PPrefs) OK" );
                }
                else
                {
                    EveryplayDenied = true;
                    PlayerPrefs.SetString( PrefTest, TEST_STS.FAIL.ToString() );
                    Debug.LogError( "# # # (Everyplay) HARDWARE TEST (" + CounterTry + ":" + CounterOk + "): hardware (from PPrefs) NOT SUPPORTED_A, Everyplay its 'OFF', Model: " + SystemInfo.deviceModel );
                }
            }
            else
            {
                new_play = 1;
                Debug.Log( "* * * (Everyplay) HARDWARE TEST (" + CounterTry + ":" + CounterOk + "): still testing ..." );
            }
        }
        else
        {
            // Any stored status other than NOT_DONE_YET or OK, including FAIL, denies Everyplay
            // for this session.
            if ( answer == TEST_STS.OK.ToString() )
            {
                Debug.Log( "* * * (Everyplay) HARDWARE TEST (" + CounterTry + ":" + CounterOk + "): hardware OK" );
            }
            else
            { 
                EveryplayDenied = true;
                Debug.Log( "* * * (Everyplay) HARDWARE TEST (" + CounterTry + ":" + CounterOk + "): hardware NOT SUPPORTED_B, Everyplay its 'OFF', Model: " + SystemInfo.deviceModel ); 
            }
        }
    }

    void Update()
    {   
        // HARDWARE PERFORMANCE TEST
        if ( new_play > 0 )
        { 
            // Sampling runs only after RecStart has moved the phase to 2; phase 1 does nothing
            // here.
            if ( new_play == 2 )
            {
                if ( fps_samples >= SAMPLES )
                {        
                    new_play = 0;
                    // The mean frame time is the sum divided by SAMPLES. For example, 120 frames
                    // totalling 4 seconds gives 1 / (4 / 120) = 30 fps, which passes MIN_FPS of
                    // 15.
                    float   fps = 1.0f / ( frame_time_sum / SAMPLES ); 
                    Debug.Log( "* * * (Everyplay) HARDWARE TEST >>>>>> FPS: " + fps );

                    if ( fps >= MIN_FPS )
                    {
                        CounterOk++;
                        PlayerPrefs.SetInt( PrefCounterOk, CounterOk );
                        Debug.Log( "* * * (Everyplay) HARDWARE TEST (" + CounterTry + ":" + CounterOk + "): new PLAY TEST finished GOOD" );
                    }
                    else
                    {
                        Debug.Log( "* * * (Everyplay) HARDWARE TEST (" + CounterTry + ":" + CounterOk + "): new PLAY TEST finished BAD" );
                    }

                    // The verdict uses counters that persist across launches. A failure also stops
                    // the recording that RecStart began.
                    if ( CounterTry >= ATTEMPTS )
                    {
                        if ( CounterOk >= CounterTry )
                        {
                            Debug.Log( "* * * (Everyplay) HARDWARE TEST (" + CounterTry + ":" + CounterOk + "): hardware (from update) OK" );
                        }
                        else
                        {
                            PlayerPrefs.SetString( PrefTest, TEST_STS.FAIL.ToString() );
                            Everyplay.StopRecording();
                            EveryplayDenied = true;
                            Debug.LogError( "# # # (Everyplay) HARDWARE TEST (" + CounterTry + ":" + CounterOk + "): hardware (from PPrefs) NOT SUPPORTED_C, Everyplay its 'OFF', Model: " + SystemInfo.deviceModel );
                        }
                    }
                }
                else
                {
                    // Each frame before the count is reached adds its delta. The frame that
                    // reaches the count computes the result instead of adding.
                    frame_time_sum += Time.deltaTime;
                    fps_samples++;
                }        
            }
        }
    }
    //============================= 
    // PUBLIC

    public bool IsReady()
    {
        if ( EveryplayDenied ) { return false; }
        // Also requires the plugin to report that recording is supported on this device.
        return isReady && Everyplay.IsRecordingSupported();
    }

    public bool IsRecordingReady()
    {
        if ( EveryplayDenied ) { return false; }
        if ( isReady ) { return Everyplay.IsReadyForRecording(); }
        return false;
    }

    public void RecStart()
    {
        if ( isReady && !EveryplayDenied )
        {
            if ( !EveryplayDenied )
            {
                // Only the first recording after Start marked the test pending is measured. The
                // attempt count is saved at once, so the try is on disk even if the session ends
                // before sampling finishes.
                if ( new_play == 1 )
                {
                    CounterTry++;
                    PlayerPrefs.SetInt( PrefCounterTry, CounterTry );
                    PlayerPrefs.Save();

                    // Resets the accumulators so each measurement starts from zero.
                    new_play        = 2;
                    fps_samples     = 0f;
                    frame_time_sum  = 0f;

                    Debug.Log( "* * * (Everyplay) HARDWARE TEST (" + CounterTry + ":" + CounterOk + "): new PLAY TEST ..." );
                }

                Everyplay.StartRecording();
                Debug.Log( "* * * (Everyplay) Start Recording" );
            }
            else{ Debug.Log( "* * * (Everyplay) Trying to Start Recording, but NOT its DENIED !" ); }
        }
        else{ Debug.LogError( "# # #  (Everyplay) Trying to Start Recording, but NOT RREADY !" ); }  
    }

    public void RecStop()
    {
        // Only the denial flag is checked here, not isReady.
        if ( !EveryplayDenied )
        { 
            Everyplay.StopRecording();
            Debug.Log( "* * * (Everyplay) Stop Recording" );
        }
        else{ Debug.LogError( "# # #  (Everyplay) Trying to Stop Recording, but NOT RREADY !" ); }  
    }

    public void RecResume()
    {
        // Resume, pause, metadata, playback and sharing go straight to the plugin without checking
        // readiness or denial.
        Everyplay.ResumeRecording();
        Debug.Log( "* * * (Everyplay) Resume Recording" );
    }

    public void RecPause()
    {
        Everyplay.PauseRecording();
        Debug.Log( "* * * (Everyplay) Pause Recording" );
    }

    public void SetMetadata(string key, object value)
    {
        Everyplay.SetMetadata(key, value);
        Debug.Log(string.Format("* * * (Everyplay) Set metadata {0}: {1}", key, value));
    }

    public bool IsRecording()
    {
        return Everyplay.IsRecording();
    }

    public bool IsPaused()
    {
        return Everyplay.IsPaused();
    }

	public void Playback()
	{
		Everyplay.PlayLastRecording();
        Debug.Log( "* * * (Everyplay) Playback Last Recording" );
	}

	public void Share()
	{
		Everyplay.ShowSharingModal();
		Debug.Log( "* * * (Everyplay) Share Video ... ");
	}

    //============================= 
    // EVENTS
    public void OnReadyForRecording(bool enabled)
    {
        // A false event leaves isReady unchanged. Once set to true, isReady stays true, since
        // nothing shown resets it.
        if (enabled) 
        {
            if ( !isReady ){ Debug.Log( "> > > (Everyplay) OnReady Event: TRUE" ); }
			isReady = true;
        }
        else
        {
        }
    }

    // Willget triggered when video recording is started
    public void RecordingStartedDelegate()
    {
        Debug.Log("> > > (Everyplay) Recording was started ...");
    }

    // Willget triggered when video recording is ended
    public void RecordingStoppedDelegate()
    {
        Debug.Log("> > > (Everyplay) Recording ended !");
    }
}
