/*
 * Connects leaderboards and achievements to a cross-platform game-service manager and mirrors
 * every value in PlayerPrefs under "ServiceGameCenter_" plus the id. Authenticate hooks connect
 * and disconnect events that toggle the static connected flag, and IsReady reports that flag.
 * Setters always save locally first and push to the remote service only while connected. Getters
 * read the local copy unless asked for the remote value.
 */
using UnityEngine;

public class ServiceGameCenter : Service<ServiceGameCenter>
{
    static string PPrefix = "ServiceGameCenter_";
    static bool connected = false;

    //============================= 
    // LOC
    void Start()
    {
    }

    //============================= 
    // PUBLIC
    public void Authenticate()
    {
        // Removing each handler before adding it keeps repeated Authenticate calls from attaching
        // it more than once.
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;

        SA_Singleton<UM_GameServiceManager>.Instance.Connect();
        Debug.Log("* * * (Game Center) Trying to Authenticate ...");
    }


    public bool IsReady()
    {
        return connected;
    }

    //============================= 
    // GAME CENTER METHODS
    public void BoardShow()
    {
        SA_Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardsUI();
        Debug.Log("* * * (Game Center) Show Leaderboard Panel");
    }

    public void AchvmShow()
    {
        SA_Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
        Debug.Log("* * * (Game Center) Show Achievments Panel");
    }

    public void BoardSet(string id, long hiScore)
    {
        string  key = PPrefix + id;
        // The score is stored as a float, so values above 16,777,216 may not read back exactly
        // through BoardGet.
        PlayerPrefs.SetFloat(key, hiScore);
        Debug.Log("* * * (Game Center) Leaderboard SET value to 'LOCAL'");

        if ( IsReady() )
        {
            // The same remove-then-add pattern keeps one submission handler attached no matter how
            // often scores are set.
            UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
            UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
            SA_Singleton<UM_GameServiceManager>.Instance.SubmitScore( id, hiScore );
            Debug.Log("* * * (Game Center) Leaderboard SET value to 'REMOTE'");
        }
        else
        {
            Debug.LogError("# # # (Game Center) Leaderboard SET value to 'REMOTE': No Ready");
        }
    }

    public long BoardGet(string id, bool get_from_remote = false)
    {
        if ( get_from_remote )
        {
            UM_Score       remote_score  = SA_Singleton<UM_GameServiceManager>.Instance.GetCurrentPlayerScore(id, UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
            long           score         = 0;
            
            // Parses the text form of the returned score object. If that text is not a plain
            // integer, the result is 0.
            if ( long.TryParse( remote_score.ToString(), out score ) )
            {
                return score;
            }
            return 0;
        }
        else
        {
            string          key     = PPrefix + id;
            if ( PlayerPrefs.HasKey( key ) )
            {                
                // Casts the stored float back to long, dropping any fraction.
                return (long)PlayerPrefs.GetFloat( key );
            }        
        }
        return 0;
    }

    /// <summary>
    /// With the default of -1, the value -1 is stored locally but no remote update is sent, so
    /// AchvmGet then returns -1 rather than 0.
    /// </summary>
    public void AchvmSet(string id, float hiScore = -1)
    {
        string     key  = PPrefix + id;
        PlayerPrefs.SetFloat(key, hiScore);
        Debug.Log("* * * (Game Center) Achievements SET value to 'LOCAL'");
        
        if ( IsReady() )
        {
            if ( hiScore >= 0 )
            {
                SA_Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(id, hiScore);
            }
            Debug.Log("* * * (Game Center) Achievements SET value to 'REMOTE'");
        }
    }

    public float AchvmGet(string id, bool get_from_remote = false)
    {
        if ( get_from_remote )
        {
            // The remote progress is returned as is, and the local copy is left unchanged.
            return SA_Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress(id);
        }
        else
        {
            string     key = PPrefix + id;
            if ( PlayerPrefs.HasKey( key ) )
            {
                return PlayerPrefs.GetFloat(key);
            }        
        }
        return 0;
    }

    //============================= 
    // GAME CENTER HANDLERS
    void HandleActionScoreSubmitted(UM_LeaderboardResult res) 
    {
        // Only logs the outcome. A failed submission is not retried, and the locally stored value
        // remains.
        if ( res.IsSucceeded ) 
        {
            Debug.Log("* * * (Game Center) Score submitted !");
        } 
        else 
        {
            Debug.Log("* * * (Game Center) Score submission failed: " + res.Error.Code + " / " + res.Error.Description );
        }  
    }

    //============================= 
    // EVENTS 
    void OnPlayerConnected() 
    { 
        connected = true;
        Debug.Log("* * * (Game Center) Player Connected");
    }

    void OnPlayerDisconnected() 
    { 
        connected = false;
        Debug.Log("* * * (Game Center) Player Disconnected");
    }
}
