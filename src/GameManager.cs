/*
 * Moves the game through its GameStates and, on each transition, drives the player, scenario
 * layers, score, music and external services. Start subscribes to the UI scene, quit and options
 * events, builds the chunk pools and enters PreGame, which resets the score, rebuilds every layer
 * and respawns the player. Switching to the Gameplay scene starts a run. A death goes to Die, then
 * to Continue once the falling player slows, and a second Continue in the same run ends in
 * PostGame. PostGame tears the run down and re-enters PreGame before showing Gameover.
 */
using UnityEngine;

public class GameManager : Service<GameManager> 
{

    #region Inspector Fields

    //All the parallax layers for the background
    [SerializeField]
    private ConstantOrderTiledScenario[] scenarioLayers;
    //The First Chunk of each layer
    [SerializeField]
    private ScenarioChunksTypes[] layersFirstChunk;

    [SerializeField]
    private UIQuit quit;

    [SerializeField]
    private UIOptions options;
    #endregion Inspector Fields

    #region Private Fields
    /// <summary>
    /// Counts entries into Continue during one run; OnPreGame resets it, so each run allows one
    /// continue.
    /// </summary>
    private int continueCount = 0;
    #endregion Private Fields

    #region Public Properties

    //The current state the game is in
    public GameStates currentState { get; private set; }
    #endregion

    #region Unity Methods
    private void Start()
    {
        Service<UIScene>.Instance.OnChanged  += OnSceneChanged;
        quit.OnQuit                          += OnQuit;
        options.OnToggle                     += OnPause;

        // The pools must exist before ChangeState(PreGame) below builds the scenario layers from
        // them.
        Service<ChunksInstantiator>.Instance.CreatePools();

        ChangeState(GameStates.PreGame);

        INTRASERVICE.PushNotification_SetAutoServerEchoMsg("automsg","Feeling a little blind? Go play with our bat!","5");

        Service<SoundManager>.Instance.PlayMenuMusic();
    }

    private void OnQuit()
    {
        ChangeState(GameStates.PostGame);
    }

    /// <summary>
    /// Only Pause to Gameplay and Gameplay to Pause happen here; a toggle in any other state leaves
    /// the state alone but still pauses or resumes a ready recording.
    /// </summary>
    private void OnPause(bool paused)
    {
        if (paused)
        {
            if(currentState == GameStates.Gameplay)
            {
                ChangeState(GameStates.Pause);
            }

            if(INTRASERVICE.Everyplay_IsRecordingReady()){
                INTRASERVICE.Everyplay_Pause();
            }
        }
        else
        {
            if(currentState == GameStates.Pause)
            {
                ChangeState(GameStates.Gameplay);
            }

            if(INTRASERVICE.Everyplay_IsRecordingReady()){
                INTRASERVICE.Everyplay_Resume();
            }
        }
    }

    //The ifs are to avoid wrong transitions
    private void OnSceneChanged(UIScenes scene)
    {
        if (scene == UIScenes.Gameplay)
        {
            if (currentState == GameStates.PreGame)
            {
                StartGame();
            }
            else if (currentState == GameStates.Continue)
            {
                ChangeState(GameStates.Revive);
            }
        }
        //To allow the continue scene to open when the player is dead
        else if (scene == UIScenes.Gameover && currentState != GameStates.PreGame && currentState != GameStates.PostGame) 
        {
            // A run still in progress ends when the Gameover scene opens. The PreGame check skips
            // the case where OnPostGame has already reset to PreGame before switching to that
            // scene.
            ChangeState(GameStates.PostGame);
        }
    }

    //Public method to help change the states
    public void ChangeState(GameStates newState)
    {
        //If we are in this state already, get out of here
        if (currentState == newState)
        {
            return;
        }

        // The state is stored before its handler runs, so handlers that call ChangeState again
        // leave the later state in place; for example, OnPostGame finishes with currentState set
        // to PreGame. Pause has no handler and is only stored.
        currentState = newState;

        switch (currentState)
        {
            case GameStates.PreGame:
                OnPreGame();
                break;
            case GameStates.Gameplay:
                OnGameplay();
                break;
            case GameStates.Die:
                OnDie();
                break;
            case GameStates.Continue:
                OnContinue();
                break;
            case GameStates.Revive:
                OnRevive();
                break;
            case GameStates.PostGame:
                OnPostGame();
                break;
        }
    }

    private void OnPreGame()
    {
        Service<ScoreManager>.Instance.ResetCurrentScore();

        continueCount = 0;

        for (int i = 0; i < scenarioLayers.Length; i++)
        {
            scenarioLayers[i].ResetPossibleChunks();

            // layersFirstChunk is read with the same index, so it needs at least as many entries
            // as scenarioLayers.
            scenarioLayers[i].CreateScenario(layersFirstChunk[i]);
        }

        Service<Player>.Instance.Spawn();
    }

    private void OnGameplay()
    {
        Service<Player>.Instance.ChangeState(PlayerStates.Idle);
    }

    private void OnDie()
    {
        Service<Player>.Instance.ChangeState(PlayerStates.Dead);
    }

    private void OnContinue()
    {
        continueCount++;

        // On the first death, a count of 1 shows the Continue scene; on a second death in the same
        // run, a count of 2 goes straight to PostGame.
        if(continueCount > 1)
        {
            ChangeState(GameStates.PostGame);
        }
        else
        {
            Service<UIScene>.Instance.Scene = UIScenes.Continue;
        }
    }

    private void OnRevive()
    {
        // Revive is never kept: it passes at once to Gameplay, whose handler sets the player to
        // Idle.
        ChangeState(GameStates.Gameplay);

        Service<Player>.Instance.ChangeState(PlayerStates.Idle);
    }

    private void OnPostGame()
    {
        Service<SoundManager>.Instance.PlayMenuMusic();

        Service<ScoreManager>.Instance.SaveHighscore();

        for (int i = 0; i < scenarioLayers.Length; i++)
        {
            scenarioLayers[i].DestroyScenario();
        }
        Service<ChunksInstantiator>.Instance.RecycleAllObjects();

        // Re-entering PreGame here rebuilds the layers and respawns the player before the Gameover
        // scene is shown.
        ChangeState(GameStates.PreGame);

        Service<UIScene>.Instance.Scene = UIScenes.Gameover;

        if(INTRASERVICE.GameCenter_IsReady()){
            INTRASERVICE.GameCenter_LeaderboardSet(KEY.GameCenter_Leaderboard_Itens.Leader,Service<ScoreManager>.Instance.highscore);
        }

        if (INTRASERVICE.Everyplay_IsRecordingReady())
        {
            INTRASERVICE.Everyplay_Stop();
        }
        if (INTRASERVICE.GameCenter_IsReady()) {
            INTRASERVICE.GameCenter_LeaderboardSet( KEY.GameCenter_Leaderboard_Itens.Leader, Service<ScoreManager>.Instance.highscore);
        }
    }


    // Update is called once per frame
    private void Update () 
    {
        UpdateCurrentState();
	}
    #endregion Unity Methods

    #region Methods
    /// <summary>
    /// Wrapper for faster switching between states
    /// </summary>
    private void UpdateCurrentState()
    {
        switch (currentState)
        {
            case GameStates.Gameplay:
                UpdateGameplay();
                break;
        }
    }

    private void UpdateGameplay()
    {
        // The target score is the x distance from the start position, halved and truncated, and
        // the difference from currentScore is passed. For example, 25 units moved gives a target
        // of 12, so with a current score of 10 AddScore receives 2.
        Service<ScoreManager>.Instance.AddScore((int)((Service<Player>.Instance.transform.localPosition.x - Service<Player>.Instance.startPosition.x) / 2f) - Service<ScoreManager>.Instance.currentScore);
    }

    /// <summary>
    /// Begins a run: reports the new play, starts recording if it is ready, switches to gameplay
    /// music, then enters Gameplay.
    /// </summary>
    public void StartGame()
    {
        // inicio de um novo jogo
        INTRASERVICE.Ajax_NewPlay();

        if (INTRASERVICE.Everyplay_IsRecordingReady())
        {
            INTRASERVICE.Everyplay_Start();
        }
        Service<SoundManager>.Instance.PlayGameplayMusic();

        ChangeState(GameStates.Gameplay);
    }

    #endregion Public Methods
}
