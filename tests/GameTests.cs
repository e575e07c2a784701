/*
 * Plays the game scene through the host: it enters from DEMO's GAME button, starts runs, presses
 * keys, clicks named objects and steps frames. It then checks the game's singletons, PlayerPrefs
 * and the server's reports. The tests cover the splash and intro, bat movement and score, reuse of
 * cave chunks, the sonar, crashing and continuing, the store and skins, the more-games list and
 * the music cross-fade. State is reached through Service<T>.Instance and, for private members, the
 * Fixture's reflection helpers. Each test starts with an empty PlayerPrefs file, so values set
 * before MainScene or Play act as data saved by an earlier session.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Fixture
{
    [Fact]
    public void G1_SplashWaitsThenShowsIntro()
    {
        Demo();
        // One frame after the click the splash is showing. It is still there after 26 frames and
        // gone after 36, so its wait ends between those counts.
        Gui("GAME", 1, 1);
        Assert.Equal(UIScenes.Splash, Scene);
        Assert.NotNull(Named("SplashPanel"));
        Host.Frames(25);
        Assert.Equal(UIScenes.Splash, Scene);
        Host.Frames(10);
        Assert.Equal(UIScenes.Intro, Scene);
        Assert.Null(Named("SplashPanel"));
        Assert.NotNull(Named("Play"));
    }

    [Fact]
    public void G2_PlayStartsARun()
    {
        Play();
        Host.Frames(2);
        Assert.Equal(1, Counter(CTE.PPref.Int_Play));
        // The play counter also reaches the server's report for this device, as the string "1".
        Assert.Equal("1", Server.Reports[SystemInfo.deviceUniqueIdentifier]["Int_Play"]);
        // Two frames into the run the sound manager's tween is no longer on.
        Assert.False(Service<SoundManager>.Instance.Tween.IsOn);
        Assert.Equal(GameStates.Gameplay, State);
        Assert.Equal(PlayerStates.Idle, BatState);
        // Thirty frames later the bat has moved right of its start at 0.
        Host.Frames(30);
        Assert.True(Bat.transform.position.x > 0);
    }

    [Fact]
    public void G3_LeftArrowClimbsReleaseSinksWithinBounds()
    {
        Play();
        Host.Press(KeyCode.LeftArrow);
        // Holding the left arrow for 60 frames climbs to exactly 4, the upper bound, with the flap
        // sound playing. Releasing stops the sound, and the bat sinks below 4.
        Host.Frames(60);
        Assert.Equal(4f, Bat.transform.position.y);
        Assert.True(Sound("batFlapSound").isPlaying);
        Host.Release(KeyCode.LeftArrow);
        Host.Frames(20);
        Assert.False(Sound("batFlapSound").isPlaying);
        Assert.True(Bat.transform.position.y < 4f);
        Camera camera = Camera.main;
        // The camera follows in x only; its y stays 0.
        Assert.True(camera.transform.position.x > 0);
        Assert.Equal(0f, camera.transform.position.y);
    }

    [Fact]
    public void G3_InputIgnoredBeforeTheRunAndWhileDead()
    {
        MainScene();
        // Before Play a touch leaves the bat in None with no flap. After the crash, touch down and
        // up leave it Dead.
        Bat.OnTouchDown();
        Assert.Equal(PlayerStates.None, BatState);
        Assert.Equal(0, Sound("batFlapSound").timesPlayed);
        Assert.True(Host.Click("Play"));
        Host.Frames(1);
        Crash();
        Bat.OnTouchDown();
        Bat.OnTouchUp();
        Assert.Equal(PlayerStates.Dead, BatState);
    }

    [Fact]
    public void G4_ScoreIsHalfTheDistanceAndHighscoreIsKept()
    {
        // A saved highscore of 3 is loaded at start. During the run the in-memory highscore
        // follows the score, while PlayerPrefs keeps 3 until Skip ends the run.
        PlayerPrefs.SetInt("Highscore", 3);
        Play();
        Assert.Equal(3, Service<ScoreManager>.Instance.highscore);
        Host.Frames(200);
        ScoreManager score = Service<ScoreManager>.Instance;
        // Score is the bat's local x halved and truncated: at x 9.8 it is (int)4.9 = 4.
        Assert.Equal((int)(Bat.transform.localPosition.x / 2f), score.currentScore);
        Assert.Equal(score.currentScore, score.highscore);
        Assert.Equal(3, PlayerPrefs.GetInt("Highscore"));
        Crash();
        Until(() => Scene == UIScenes.Continue);
        int best = score.highscore;
        Assert.True(Host.Click("Skip"));
        Assert.Equal(best, PlayerPrefs.GetInt("Highscore"));
    }

    /// <summary>
    /// X positions of the Cave's chunk children, sorted ascending.
    /// </summary>
    static float[] Chunks() { return Named("Cave").GetComponentsInChildren<ScenarioChunk>().Select(c => c.transform.position.x).OrderBy(x => x).ToArray(); }

    [Fact]
    public void G5_ChunksBehindAreRecycledAhead()
    {
        Play();
        // A new run has four chunks 10 apart starting at 0, and the one at 0 is of type Start.
        Assert.Equal(new[] { 0f, 10f, 20f, 30f }, Chunks());
        Assert.Equal(ScenarioChunksTypes.Start, Named("Cave").GetComponentsInChildren<ScenarioChunk>().First(c => c.transform.position.x == 0).chunkType);
        // After a one-frame tap the run must still be in Gameplay when x passes 25. By then the
        // chunk at 0 sits at 40 and the count is still four, so chunks are moved ahead, not added.
        Host.Press(KeyCode.LeftArrow);
        Host.Frames(1);
        Host.Release(KeyCode.LeftArrow);
        Until(() => Bat.transform.position.x > 25);
        Assert.Equal(GameStates.Gameplay, State);
        Assert.Equal(new[] { 10f, 20f, 30f, 40f }, Chunks());
        Assert.Equal(4, Named("Cave").transform.childCount);
    }

    [Fact]
    public void G5_TierJoinsOnceTheScoreReachesItsMinimum()
    {
        Play();
        TiledScenario cave = Named("Cave").GetComponent<TiledScenario>();
        // GetNewRandomChunk refreshes possibleChunks from the score: two types at the start, three
        // including Pillars after 30 points are added. ResetPossibleChunks returns to two.
        Call(cave, "GetNewRandomChunk");
        Assert.Equal(2, ((ScenarioChunksTypes[])Field(cave, "possibleChunks")).Length);
        Service<ScoreManager>.Instance.AddScore(30);
        Call(cave, "GetNewRandomChunk");
        Assert.Equal(new[] { ScenarioChunksTypes.Plain, ScenarioChunksTypes.Stalactites, ScenarioChunksTypes.Pillars }, (ScenarioChunksTypes[])Field(cave, "possibleChunks"));
        cave.ResetPossibleChunks();
        Assert.Equal(2, ((ScenarioChunksTypes[])Field(cave, "possibleChunks")).Length);
    }

    [Fact]
    public void G6_SonarFiresAboveTheRedZoneAndRefills()
    {
        Play();
        Sonar sonar = Bat.GetComponentInChildren<Sonar>();
        UnityEngine.UI.Image bar = Named("SonarBar").GetComponent<UnityEngine.UI.Image>();
        // A one-frame press of the right arrow fires the sonar and plays its sound once.
        Host.Press(KeyCode.RightArrow);
        Host.Frames(1);
        Host.Release(KeyCode.RightArrow);
        Assert.True(sonar.IsActivated);
        Assert.Equal(1, Sound("sonarSound").timesPlayed);
        Host.Frames(1);
        // One frame later the bar is near 0.61 and white, above the red zone.
        Assert.InRange(bar.fillAmount, 0.6f, 0.62f);
        Assert.Equal(Color.white, bar.color);
        Host.Frames(30);
        // After 30 more frames the ambient light's red channel is above 0.9. After 31 more the
        // sonar is off and the bar has refilled past 0.7.
        Assert.True(RenderSettings.ambientLight.r > 0.9f);
        Host.Frames(31);
        Assert.False(sonar.IsActivated);
        Assert.True(bar.fillAmount > 0.7f);
    }

    [Fact]
    public void G6_SonarRefusedAtTheRedZone()
    {
        Play();
        // With the sonar level at 20 the bar turns red and UseSonar leaves the sonar off.
        SetField(Bat, "currentSonar", 20f);
        Host.Frames(1);
        Assert.Equal(Color.red, Named("SonarBar").GetComponent<UnityEngine.UI.Image>().color);
        Bat.UseSonar();
        Assert.False(Bat.GetComponentInChildren<Sonar>().IsActivated);
    }

    [Fact]
    public void G7_CrashKeepsAPhotoSlidesAndOpensContinue()
    {
        Play();
        string error = null;
        // Logs mentioning pixels are captured, and none may appear while the crash photo is taken.
        Application.RegisterLogCallback((message, trace, type) => { if (message.Contains("pixels")) error = message; });
        Find<CameraManager>().enabled = false;
        // With the camera manager disabled, the camera is parked 30 units behind the bat and 10
        // back in z before the run is left to end.
        Camera.main.transform.localPosition = Bat.transform.localPosition - new Vector3(30, 0, 10);
        Until(() => State == GameStates.Die);
        Assert.Equal(1, Sound("collisionSound").timesPlayed);
        // The bat's x at death; afterwards it keeps moving right and drops below -3 before
        // Continue opens.
        float x = Bat.transform.position.x;
        Host.Frames(1);
        // One frame after death, a single photo holds the current score and a texture 720 pixels
        // wide.
        PhotoData photo = Assert.Single(Service<Database>.Instance.Photos);
        Assert.Equal(Service<ScoreManager>.Instance.currentScore, photo.Score);
        Assert.Equal(720, photo.Texture.width);
        Assert.Null(error);
        Until(() => Scene == UIScenes.Continue);
        Assert.True(Bat.transform.position.x > x);
        Assert.True(Bat.transform.position.y < -3);
        Assert.Equal(GameStates.Continue, State);
    }

    [Fact]
    public void G8_OneContinueARun()
    {
        Play();
        // Left alone, the run ends and offers Continue. Continuing restores Gameplay and Idle, and
        // the next crash goes to Gameover and PreGame, so a run allows one continue.
        Until(() => Scene == UIScenes.Continue);
        Assert.True(Host.Click("Continue"));
        Assert.Equal(GameStates.Gameplay, State);
        Assert.Equal(PlayerStates.Idle, BatState);
        Crash();
        Until(() => Scene == UIScenes.Gameover);
        Assert.Equal(GameStates.PreGame, State);
    }

    [Fact]
    public void G8_SceneChangesMoveTheGameOnlyFromTheirStates()
    {
        MainScene();
        // Setting Gameover from the intro leaves PreGame in place. Setting Gameplay twice starts a
        // single run, counted once.
        Service<UIScene>.Instance.Scene = UIScenes.Gameover;
        Assert.Equal(GameStates.PreGame, State);
        Service<UIScene>.Instance.Scene = UIScenes.Gameplay;
        Service<UIScene>.Instance.Scene = UIScenes.Gameplay;
        Assert.Equal(GameStates.Gameplay, State);
        Assert.Equal(1, Counter(CTE.PPref.Int_Play));
    }

    [Fact]
    public void G9_GameOverSavesResetsAndPlaysAgain()
    {
        Play();
        Host.Frames(120);
        // Everyplay is recording during the run. Skip saves the highscore to PlayerPrefs and to
        // the Leader leaderboard, stops recording, and resets the chunks, the bat's position and
        // its state. PlayAgain then counts a second play.
        Assert.True(Everyplay.IsRecording());
        Until(() => Scene == UIScenes.Continue);
        long best = Service<ScoreManager>.Instance.highscore;
        Assert.True(Host.Click("Skip"));
        Assert.Equal(UIScenes.Gameover, Scene);
        Assert.Equal(best, PlayerPrefs.GetInt("Highscore"));
        Assert.Equal("" + best, SA_Singleton<UM_GameServiceManager>.Instance.GetCurrentPlayerScore("Leader", UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).ToString());
        Assert.False(Everyplay.IsRecording());
        Assert.Equal(new[] { 0f, 10f, 20f, 30f }, Chunks());
        Assert.Equal(Vector3.zero, Bat.transform.position);
        Assert.Equal(PlayerStates.None, BatState);
        Assert.True(Host.Click("PlayAgain"));
        Assert.Equal(GameStates.Gameplay, State);
        Assert.Equal(2, Counter(CTE.PPref.Int_Play));
    }

    [Fact]
    public void G10_OptionsPausesAndResumes()
    {
        Play();
        Host.Frames(30);
        // Options pauses the game and Everyplay. The sonar can still be turned on, but the bat
        // holds its x for 120 frames; a second Options resumes both, and the bat moves again
        // within 5 frames.
        Assert.True(Host.Click("Options"));
        Assert.Equal(GameStates.Pause, State);
        Assert.True(Everyplay.IsPaused());
        Bat.UseSonar();
        float x = Bat.transform.position.x;
        Host.Frames(120);
        Assert.Equal(x, Bat.transform.position.x);
        Assert.True(Bat.GetComponentInChildren<Sonar>().IsActivated);
        Assert.True(Host.Click("Options"));
        Assert.Equal(GameStates.Gameplay, State);
        Assert.False(Everyplay.IsPaused());
        Host.Frames(5);
        Assert.True(Bat.transform.position.x > x);
    }

    [Fact]
    public void G11_QuitEndsTheRun()
    {
        Play();
        Host.Frames(30);
        // Quit goes to Gameover at once and returns the game to PreGame.
        Assert.True(Host.Click("Quit"));
        Assert.Equal(UIScenes.Gameover, Scene);
        Assert.Equal(GameStates.PreGame, State);
    }

    [Fact]
    public void G12_CoinsLoadSaveAndRefuseAShortBalance()
    {
        // Saved cash of 300 is loaded. AddCoins changes only the in-memory amount until Save
        // writes 350.
        PlayerPrefs.SetInt(CTE.PPref.Int_Cash.ToString(), 300);
        MainScene();
        CoinsManager coins = Service<CoinsManager>.Instance;
        Assert.Equal(300, coins.coinsAmount);
        coins.AddCoins(50);
        Assert.Equal(300, INTRASERVICE.Cash_GetAppAmount());
        coins.Save();
        Assert.Equal(350, INTRASERVICE.Cash_GetAppAmount());
        // BuyItem refuses 351 and leaves 350, then accepts exactly 350, which saves 0.
        Assert.False(coins.BuyItem(351));
        Assert.Equal(350, coins.coinsAmount);
        Assert.True(coins.BuyItem(350));
        Assert.Equal(0, INTRASERVICE.Cash_GetAppAmount());
    }

    [Fact]
    public void G13_BuyingCoinsIsRefusedByTheUnpaidStore()
    {
        MainScene();
        UIStore store = Find<UIStore>();
        int listed = store.Container.transform.childCount;
        // Turning the store off and on must not fill its list a second time.
        store.gameObject.SetActive(false);
        store.gameObject.SetActive(true);
        Assert.Equal(listed, store.Container.transform.childCount);
        // Tier 2 costs $0.99. Without PayNextPurchase the purchase is refused: the loading panel
        // closes within two frames, only Int_BuyERROR rises, and no coins arrive.
        Assert.True(Host.Click("2_Purchase"));
        Assert.Equal("$ 0.99", Text("Price"));
        Assert.True(Host.Click("Buy"));
        Assert.NotNull(Named("LoadingPanel"));
        Host.Frames(2);
        Assert.Null(Named("LoadingPanel"));
        Assert.Equal(1, Counter(CTE.PPref.Int_BuyERROR));
        Assert.Equal(0, Coins);
        Assert.Equal(0, Counter(CTE.PPref.Int_Buy));
    }

    [Fact]
    public void G13_APaidPurchaseCreditsTheTier()
    {
        MainScene();
        Assert.True(Host.Click("3_Purchase"));
        Assert.Equal("$ 2.99", Text("Price"));
        // PayNextPurchase lets the next purchase succeed. Tier 3 credits 5000 coins, saved at
        // once, and counts in Int_Buy and Int_BuyCashTier3 but not in Tier1.
        AndroidInAppPurchaseManager.Instance.PayNextPurchase();
        Assert.True(Host.Click("Buy"));
        Host.Frames(2);
        Assert.Equal(5000, Coins);
        Assert.Equal(5000, INTRASERVICE.Cash_GetAppAmount());
        Assert.Equal("Purchase completed! Thank you!!", Text("PopupMessage"));
        Assert.Equal(1, Counter(CTE.PPref.Int_Buy));
        Assert.Equal(1, Counter(CTE.PPref.Int_BuyCashTier3));
        Assert.Equal(0, Counter(CTE.PPref.Int_BuyCashTier1));
        Assert.True(Host.Click("Ok"));
        Assert.Null(Named("PopupPanel"));
    }

    [Fact]
    public void G14_WatchingAVideoPaysFiftyCoins()
    {
        MainScene();
        Assert.Equal("Watch", Text("Price"));
        // The video item is selected by default. The listener is muted while the video plays and
        // returns to full volume once 50 coins are paid and saved.
        Assert.True(Host.Click("Buy"));
        Assert.Equal(0f, AudioListener.volume);
        Host.Frames(2);
        Assert.Equal(50, Coins);
        Assert.Equal(50, INTRASERVICE.Cash_GetAppAmount());
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void G14_NoVideoReadyHidesTheItemAndSelectsTheFirstTier()
    {
        // Loaded straight into Main, without DEMO's start, no video is ready: item 1 is removed,
        // and tier 2 at $0.99 is selected.
        Host.LoadFirst("Main");
        Until(() => Scene == UIScenes.Intro);
        Assert.Null(Named("1_Purchase"));
        Assert.Equal("$ 0.99", Text("Price"));
        Assert.True(Named("2_Purchase").GetComponent<Switch>().IsSelected);
    }

    [Fact]
    public void G15_RestoreBringsBackCashAndSkins()
    {
        PlayerPrefs.SetInt(CTE.PPref.Int_Cash.ToString(), 777);
        PlayerPrefs.SetString(CTE.PPref.Str_OwnedSkin.ToString(), "120");
        MainScene();
        // A report with cash 777 and skins 120 is sent to the server, then local cash and skins
        // are wiped; the restore item brings both back.
        INTRASERVICE.Ajax_TestReport();
        Host.Frames(2);
        INTRASERVICE.Cash_SetAppAmount(0);
        INTRASERVICE.Owned_CompareItemWithServer(CTE.OWN_TYPE.SKIN, "000");
        Assert.True(Host.Click("5_Purchase"));
        Assert.True(Host.Click("Buy"));
        Host.Frames(2);
        // The string 120 is read one position per skin: 1 is owned, 2 is owned and equipped, 0 is
        // not owned.
        Assert.Equal(777, Coins);
        CollectableData[] skins = Service<Database>.Instance.Collectables.ToArray();
        Assert.True(skins[0].IsBought && !skins[0].IsEquipped);
        Assert.True(skins[1].IsBought && skins[1].IsEquipped);
        Assert.False(skins[2].IsBought);
    }

    [Fact]
    public void G16_BuyingASkinEquipsItAndKeepsIt()
    {
        PlayerPrefs.SetInt(CTE.PPref.Int_Cash.ToString(), 600);
        MainScene();
        Assert.Equal(new[] { "Skin1", "Skin2", "Skin3" }, Service<Database>.Instance.Collectables.Select(c => c.Name));
        Assert.Null(Named("PopupPanel"));
        Assert.True(Host.Click("2_Skin"));
        // Skin 2 costs 500. From 600 that leaves 100 and writes 020, marking skin 2 as equipped.
        Assert.Contains("500</color> coins?", Text("PopupMessage"));
        Assert.True(Host.Click("Yes"));
        Assert.Equal(100, Coins);
        Assert.Equal("020", PlayerPrefs.GetString(CTE.PPref.Str_OwnedSkin.ToString()));
        Assert.Equal("Skin2", Service<Database>.Instance.SelectedPlayerSkin.Name);
        Assert.True(Host.Click("1_Skin"));
        Assert.True(Host.Click("Yes"));
        // The second purchase gives 210: skin 1 equipped, skin 2 kept as owned.
        Assert.Equal("210", PlayerPrefs.GetString(CTE.PPref.Str_OwnedSkin.ToString()));
        // Only the host is reset, and the PLAYERPREFS file stays the same, so the reloaded game
        // must show the same ownership.
        Host.Reset();
        Scenes.Register(Server.Url);
        Demo();
        Gui("GAME");
        CollectableData[] skins = Service<Database>.Instance.Collectables.ToArray();
        Assert.True(skins[0].IsBought && skins[0].IsEquipped);
        Assert.True(skins[1].IsBought && !skins[1].IsEquipped);
    }

    [Fact]
    public void G16_DeclinedShortAndAlreadyBoughtSkins()
    {
        // Only skin 1 is saved as owned.
        PlayerPrefs.SetString(CTE.PPref.Str_OwnedSkin.ToString(), "100");
        MainScene();
        UISkinsThin skins = Find<UISkinsThin>();
        int listed = skins.Container.transform.childCount;
        skins.gameObject.SetActive(false);
        skins.gameObject.SetActive(true);
        Assert.Equal(listed, skins.Container.transform.childCount);
        // Declining skin 3 keeps skin 1 selected and closes the popup. Accepting with no coins
        // shows the shortage message and leaves the string at 100.
        Assert.True(Host.Click("3_Skin"));
        Assert.True(Host.Click("No"));
        Assert.True(Named("1_Skin").GetComponent<Switch>().IsSelected);
        Assert.Null(Named("PopupPanel"));
        Assert.True(Host.Click("3_Skin"));
        Assert.True(Host.Click("Yes"));
        Assert.Contains("You don't have enough coins!", Text("PopupMessage"));
        Assert.Equal("100", PlayerPrefs.GetString(CTE.PPref.Str_OwnedSkin.ToString()));
        Assert.True(Host.Click("Ok"));
        // After these clicks the popup calls skin 1 already active and offers Ok, and the string
        // reads 200.
        Assert.True(Host.Click("2_Skin"));
        Assert.True(Host.Click("1_Skin"));
        Assert.Contains("This item is already active.", Text("PopupMessage"));
        Assert.NotNull(Named("Ok"));
        Assert.Equal("200", PlayerPrefs.GetString(CTE.PPref.Str_OwnedSkin.ToString()));
    }

    [Fact]
    public void G17_MoreGamesArriveWithTheServersConfig()
    {
        Host.LoadFirst("Main");
        bool ready = false;
        // Three frames after loading Main alone nothing has arrived. Ajax_Init delivers the list
        // within ten frames.
        Service<Database>.Instance.OnMoregamesReady += () => ready = true;
        Host.Frames(3);
        Assert.False(ready);
        INTRASERVICE.Ajax_Init();
        Until(() => ready, 10);
        Assert.Equal(new[] { "Cave Runner", "Night Owl" }, Service<Database>.Instance.Moregames.Select(m => m.Name));
        // Icon addresses point at the test server.
        Assert.StartsWith(Server.Url + "icon/", Service<Database>.Instance.Moregames[0].ImageUrl);
    }

    [Fact]
    public void G17_PromoIconComesFromItsAppsUrl()
    {
        Demo();
        // The promo icon is loaded from the server; its name is its address, and it is 64 pixels
        // wide.
        Texture icon = Named("PromoIcon").GetComponent<Renderer>().material.mainTexture;
        Assert.Equal(Server.Url + "icon/caverunner.png", icon.name);
        Assert.Equal(64, icon.width);
    }

    [Fact]
    public void G18_MusicCrossFades()
    {
        MainScene();
        // Sixty frames into the intro the menu music is at 1 and the gameplay music at 0. Thirty
        // frames after Play the gameplay music is partway up, and after 61 frames the fade is
        // complete.
        Host.Frames(60);
        Assert.Equal(1f, Sound("menuMusic").volume);
        Assert.Equal(0f, Sound("gameplayMusic").volume);
        Assert.True(Host.Click("Play"));
        Host.Frames(30);
        Assert.InRange(Sound("gameplayMusic").volume, 0.2f, 0.8f);
        Host.Frames(31);
        Assert.Equal(0f, Sound("menuMusic").volume);
        Assert.Equal(1f, Sound("gameplayMusic").volume);
    }
}
