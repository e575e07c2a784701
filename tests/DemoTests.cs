/*
 * Drives the DEMO screen through its on-screen buttons and checks, through INTRASERVICE queries,
 * PlayerPrefs counters and the host's recorded controls, how each service reacts. Most tests first
 * call Demo(), which loads DEMO and runs five frames. Gui then clicks a caption and advances two
 * frames. When several buttons share a caption, the nth argument picks one by position. GuiColor
 * reads a button's colour to tell its state: in these tests yellow before an action, green after
 * it, and red for a signed-out game center. Counter reads PlayerPrefs integers keyed by CTE.PPref
 * names, and the Fixture gives each test its own PlayerPrefs file, so every counter starts at 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DemoTests : Fixture
{
    [Fact]
    public void D1_GlobalInitStartsEveryService()
    {
        // Five frames after loading are enough for every service checked below to report ready.
        Demo();
        Assert.True(INTRASERVICE.AdsVideo_IsReady_UnityAds());
        Assert.True(INTRASERVICE.AdsVideo_IsReady_StartApp());
        Assert.True(INTRASERVICE.GameCenter_IsReady());
        Assert.True(INTRASERVICE.PushNotification_IsReady());
        Assert.True(INTRASERVICE.InApp_IsReady());
        Assert.True(INTRASERVICE.Ajax_IsReady());
        // The StartApp video quantity of 2 is checked only after the ALL INIT click.
        Gui("ALL INIT");
        Assert.Equal(2, INTRASERVICE.AdsVideo_QtyVideos_StartApp());
        // Host.Exceptions collects errors raised during frames; an empty list means neither the
        // load nor the click threw.
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void D2_GameCenterSignsInOpensPanelsAndAddsTen()
    {
        Host.LoadFirst("DEMO");
        Host.Frames(1);
        // Clearing the static connected flag after the first frame signs the game center out
        // again, so AUTH starts red.
        SetStatic(typeof(ServiceGameCenter), "connected", false);
        Host.Frames(1);
        Assert.Equal(Color.red, GuiColor("AUTH"));
        // LeaderboardShow returns true without opening a panel; the panel appears only after the
        // LEAD button, and by then AUTH has turned green.
        Assert.True(INTRASERVICE.GameCenter_LeaderboardShow());
        Assert.Null(SA_Singleton<UM_GameServiceManager>.Instance.OpenPanel);
        Gui("LEAD");
        Assert.Equal("Leaderboards", SA_Singleton<UM_GameServiceManager>.Instance.OpenPanel);
        Assert.Equal(Color.green, GuiColor("AUTH"));
        Gui("ACHV");
        Assert.Equal("Achievements", SA_Singleton<UM_GameServiceManager>.Instance.OpenPanel);
        // Two +Scr clicks and one +Ach give Score=20 and Medals=10, so each click adds ten, and
        // the Leader leaderboard reads back 20.
        Gui("+Scr");
        Gui("+Ach");
        Gui("+Scr");
        Assert.Equal("GAME CENTER: Score=20  Medals=10", Host.Controls[0].Caption);
        Assert.Equal("20", SA_Singleton<UM_GameServiceManager>.Instance.GetCurrentPlayerScore("Leader", UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).ToString());
    }

    [Fact]
    public void D3_BannersCreateShowHideDestroy()
    {
        Demo();
        Assert.Equal(Color.yellow, GuiColor("CREATE"));
        Gui("CREATE");
        Assert.Equal(Color.green, GuiColor("CREATE"));
        Assert.Equal(Color.yellow, GuiColor("SHOW"));
        Gui("SHOW");
        Assert.Equal(Color.green, GuiColor("SHOW"));
        // The second CREATE and SHOW buttons drive the other network: one AdMob load and one
        // StartApp load, two in total. The destroy checks below show that the first row is AdMob
        // and the second is StartApp.
        Gui("CREATE", 2);
        Gui("SHOW", 2);
        Assert.Equal(Color.green, GuiColor("SHOW", 2));
        Assert.Equal(2, Counter(CTE.PPref.Int_BnrLoad));
        Assert.Equal(1, Counter(CTE.PPref.Int_BnrLoad_AdMob));
        Assert.Equal(1, Counter(CTE.PPref.Int_BnrLoad_StartApp));
        // HIDE turns SHOW back to yellow but leaves CREATE green, so a hidden banner still exists.
        Gui("HIDE");
        Assert.Equal(Color.yellow, GuiColor("SHOW"));
        Assert.Equal(Color.green, GuiColor("CREATE"));
        Gui("DESTROY", 2);
        Assert.Equal(Color.yellow, GuiColor("CREATE", 2));
        Assert.False(INTRASERVICE.AdsBanner_IsAlive_StartApp());
        Assert.True(INTRASERVICE.AdsBanner_IsAlive_AdMob());
    }

    [Fact]
    public void D3_ABannerShownTwiceCountsOnceAndIsHiddenWhenDestroyed()
    {
        Demo();
        Gui("CREATE");
        Gui("SHOW");
        // A second SHOW on the same banner does not add to Int_BnrLoad.
        Gui("SHOW");
        Assert.Equal(1, Counter(CTE.PPref.Int_BnrLoad));
        Assert.True(AdNetwork.AdMob.BannerShown);
        // Destroying a visible banner also clears AdMob.BannerShown.
        Gui("DESTROY");
        Assert.False(AdNetwork.AdMob.BannerShown);
    }

    [Fact]
    public void D4_VideosPlayAndRewardOnceEveryTwoSeconds()
    {
        Demo();
        // The first ANY plays a UnityAds video, which counts both as a UnityAds show and as a
        // finished video.
        Gui("ANY");
        Assert.Equal(1, Counter(CTE.PPref.Int_VideoShow_UnityAds));
        Assert.Equal(1, Counter(CTE.PPref.Int_VideoDone));
        // An immediate second ANY is held back, so Int_VideoShow stays 1. The StartApp button
        // still plays, raising Int_VideoDone to 2.
        Gui("ANY");
        Assert.Equal(1, Counter(CTE.PPref.Int_VideoShow));
        Gui("StartApp");
        Assert.Equal(1, Counter(CTE.PPref.Int_VideoShow_StartApp));
        Assert.Equal(2, Counter(CTE.PPref.Int_VideoDone));
        // After 120 frames the hold has expired. With Finishes false the UnityAds video is counted
        // as an error, and the final ANY brings the total of shows to 4: ANY, StartApp, UnityAds,
        // ANY.
        Host.Frames(120);
        AdNetwork.UnityAds.Finishes = false;
        Gui("UnityAds");
        Assert.Equal(1, Counter(CTE.PPref.Int_VideoError));
        Gui("ANY");
        Assert.Equal(4, Counter(CTE.PPref.Int_VideoShow));
    }

    [Fact]
    public void D4_TheServersListPicksTheNetworkThenAnyReadyOne()
    {
        Demo();
        // The priority list is read from PlayerPrefs under this key, with its entries tried in
        // order.
        PlayerPrefs.SetString("AjaxWeb_Config_LAST_PRIORITY_LIST_RECEIVED_VIDEO", "VIDEO_STARTAPP,VIDEO_UNITYADS");
        INTRASERVICE.AdsVideo_Play();
        Assert.Equal(1, Counter(CTE.PPref.Int_VideoShow_StartApp));
        // Zeroing video_button_debaunce lets the next AdsVideo_Play run at once instead of being
        // held back.
        SetStatic(typeof(INTRASERVICE), "video_button_debaunce", 0f);
        // With the same list, the second call shows UnityAds rather than StartApp again.
        INTRASERVICE.AdsVideo_Play();
        Assert.Equal(1, Counter(CTE.PPref.Int_VideoShow_UnityAds));
        SetStatic(typeof(INTRASERVICE), "video_button_debaunce", 0f);
        PlayerPrefs.SetString("AjaxWeb_Config_LAST_PRIORITY_LIST_RECEIVED_VIDEO", "");
        // With an empty list the call adds no show here, and a direct UnityAds play is refused and
        // not counted.
        INTRASERVICE.AdsVideo_Play();
        Assert.Equal(2, Counter(CTE.PPref.Int_VideoShow));
        Assert.False(INTRASERVICE.AdsVideo_Play_UnityAds());
        Assert.Equal(2, Counter(CTE.PPref.Int_VideoShow));
        PlayerPrefs.SetString("AjaxWeb_Config_LAST_PRIORITY_LIST_RECEIVED_VIDEO", "VIDEO_UNITYADS");
        // With two StartApp videos restored and a list naming only UnityAds, which is not ready,
        // the call falls back to StartApp and its quantity drops to 1.
        SetField(Service<ServiceStartApp>.Instance, "videos", 2);
        INTRASERVICE.AdsVideo_Play();
        Assert.Equal(1, INTRASERVICE.AdsVideo_QtyVideos_StartApp());
    }

    [Fact]
    public void D5_ShareSendsAScreenshot()
    {
        Demo();
        string error = null;
        // Any log starting with ReadPixels is captured, and none may appear while the screenshot
        // is taken.
        Application.RegisterLogCallback((message, trace, type) => { if (message.StartsWith("ReadPixels")) error = message; });
        Gui("SHARE");
        // Exactly one texture, 1280 pixels wide, reaches the share sheet.
        Texture2D shot = Assert.Single(ShareSheet.Shared);
        Assert.Equal(1280, shot.width);
        Assert.Null(error);
    }

    [Fact]
    public void D6_PromoAndRateOpenTheirLinks()
    {
        Demo();
        // The promo link comes from the test server. PROMO and RATE open its promo and rate paths
        // in click order and bump one counter each.
        Assert.Contains("PromoLink   : " + Server.Url + "promo", Status);
        Gui("PROMO");
        Gui("RATE");
        Assert.Equal(new[] { Server.Url + "promo", Server.Url + "rate" }, Host.OpenedUrls);
        Assert.Equal(1, Counter(CTE.PPref.Int_Promo));
        Assert.Equal(1, Counter(CTE.PPref.Int_Rate));
    }

    [Fact]
    public void D7_PushIdClearAndEchoMessage()
    {
        Demo();
        string id = INTRASERVICE.PushNotification_GetKey();
        // The push key has 32 characters, but the status line shows only its first 20.
        Assert.Equal(32, id.Length);
        Assert.Contains("PushID         : " + id.Substring(0, 20) + "\n", Status);
        // A local pop-up is shown, then CLEAR empties PushService.Shown.
        INTRASERVICE.PushNotification_LocalPopUpMsgShow("t", "x");
        Gui("CLEAR");
        Assert.Empty(PushService.Shown);
        // SET PUSH stores type 111, text IAM BACK and wait 1 as strings, and raises Int_MsgInx to
        // 1.
        Gui("SET PUSH");
        Assert.Equal("111", PlayerPrefs.GetString(CTE.PPref.Str_PushMsgType.ToString()));
        Assert.Equal("IAM BACK", PlayerPrefs.GetString(CTE.PPref.Str_PushMsgText.ToString()));
        Assert.Equal("1", PlayerPrefs.GetString(CTE.PPref.Str_PushMsgWait.ToString()));
        Assert.Equal(1, Counter(CTE.PPref.Int_MsgInx));
    }

    [Fact]
    public void D8_AnalyticsEvents()
    {
        Demo();
        // Each button logs one analytics event, and the events are recorded in click order.
        Gui("USER");
        Gui("CUSTOM");
        Gui("PURCH");
        Assert.Equal(new[] { "UserInfo", "CustomData", "Purchase" }, AnalyticsService.Events.Select(e => e.Key));
    }

    [Fact]
    public void D9_EveryplayRecordsPlaysAndShares()
    {
        Demo();
        int uploads = 0;
        // Counting the upload callback checks that sharing uploads exactly once.
        INTRASERVICE.Everyplay_OnUploaded = () => uploads++;
        Gui("START");
        // The last label follows recording: it gains the Recording suffix on START and goes back
        // to plain Everyplay on STOP.
        Assert.Equal("Everyplay >> Recording ...", Host.Controls.Last(c => c.Kind == "Label").Caption);
        Assert.Equal(1, Counter(CTE.PPref.Int_EveryplayRec));
        Gui("STOP");
        Assert.Equal("Everyplay", Host.Controls.Last(c => c.Kind == "Label").Caption);
        Gui("PLAY");
        // The first SHARE caption is the screenshot share used in D5, so the Everyplay share is
        // the second.
        Gui("SHARE", 2);
        Assert.Equal(1, uploads);
        Assert.Equal(1, Counter(CTE.PPref.Int_EveryplayShare));
    }

    [Fact]
    public void D10_GameLoadsMain()
    {
        Demo();
        // GAME replaces DEMO with the game, while the ServiceAjax object survives the scene load.
        Gui("GAME");
        Assert.NotNull(Find<GameManager>());
        Assert.Null(Find<DEMO>());
        Assert.NotNull(Find<ServiceAjax>());
    }

    [Fact]
    public void D11_StatusTextFollowsTheServices()
    {
        // Unlike Demo(), this runs a single frame, when the promo and push lines still read "...".
        Host.LoadFirst("DEMO");
        Host.Frames(1);
        Assert.Contains("PromoLink   : ...", Status);
        Assert.Contains("PushID         : ...", Status);
        // After five frames in all, the lines before PushID are filled in a fixed order, each
        // ending in a newline.
        Host.Frames(4);
        Assert.Equal("GameCenter : Authorized\nInAPP           : Can Buy (INFO_RECEIVED) sku: none\nUnityAd        : Video Ready\nPromoLink   : " + Server.Url + "promo\n",
            Status.Substring(0, Status.IndexOf("PushID")));
        // After ANY, the UnityAd line reports the finished video.
        Gui("ANY");
        Assert.Contains("UnityAd        : Video FINISHED Ok !\n", Status);
    }
}
