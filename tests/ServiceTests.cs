/*
 * Drives the INTRASERVICE facade and the services behind it. The facts check the
 * PlayerPrefs-backed owned-item and cash stores, the ajax counters, reports, receipt checks and
 * redeem against Server, and how in-app replies map to items. They also check Loggly filtering,
 * analytics pooling, local push messages, the Everyplay hardware test, the in-app timeout and
 * banner rotation. Facts that talk to the server call Demo first and step the host a few frames
 * before reading results, and counted events are checked through Counter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServiceTests : Fixture
{
    [Fact]
    public void S1_OwnedListsPerItemAndPerPosition()
    {
        // The stored string holds one digit per position: after Skin2 = 1 and position 2 = 2 it
        // reads "012". Reading position 1 then gives 1.
        Assert.Equal(1, INTRASERVICE.Owned_StoreList(OWN.SKIN.Skin2, 1));
        Assert.Equal(2, INTRASERVICE.Owned_StoreList(OWN.TYPE.SKIN, 2, 2));
        Assert.Equal("012", PlayerPrefs.GetString(CTE.PPref.Str_OwnedSkin.ToString()));
        Assert.Equal(1, INTRASERVICE.Owned_StoreList(OWN.TYPE.SKIN, 1));
        Assert.Equal(0, INTRASERVICE.Owned_StoreList(OWN.SKIN.Skin1));
        // An inventory item holds a count, here 7, and items or attributes never set read as 0.
        Assert.Equal(7, INTRASERVICE.Owned_StoreList(OWN.INVENTORY.Sonar, 7));
        Assert.Equal(0, INTRASERVICE.Owned_StoreList(OWN.LEVEL.Cave));
        Assert.Equal(0, INTRASERVICE.Owned_StoreList(OWN.ATTRIBUTE.Speed));
        // The server string replaces the local digits, so Skin1 becomes 2.
        INTRASERVICE.Owned_CompareItemWithServer(CTE.OWN_TYPE.SKIN, "221");
        Assert.Equal(2, INTRASERVICE.Owned_StoreList(OWN.SKIN.Skin1));
    }

    [Fact]
    public void S1_OutOfRangePositionOrValueIsRefused()
    {
        // This sets Skin3 to 5, giving "005". Each refused call below returns 0 and leaves that
        // string unchanged.
        INTRASERVICE.Owned_StoreList(OWN.SKIN.Skin3, 5);
        // Position 3 lies past the three stored digits, and −1 is refused as well.
        Assert.Equal(0, INTRASERVICE.Owned_StoreList(OWN.TYPE.SKIN, 3, 1));
        Assert.Equal(0, INTRASERVICE.Owned_StoreList(OWN.TYPE.SKIN, -1));
        // 10 does not fit one digit and −2 is negative, so both are refused.
        Assert.Equal(0, INTRASERVICE.Owned_StoreList(OWN.SKIN.Skin1, 10));
        Assert.Equal(0, INTRASERVICE.Owned_StoreList(OWN.SKIN.Skin1, -2));
        Assert.Equal("005", PlayerPrefs.GetString(CTE.PPref.Str_OwnedSkin.ToString()));
        // A one-character server string is not applied, and Skin1 stays 0.
        INTRASERVICE.Owned_CompareItemWithServer(CTE.OWN_TYPE.SKIN, "1");
        Assert.Equal(0, INTRASERVICE.Owned_StoreList(OWN.SKIN.Skin1));
    }

    [Fact]
    public void S2_CashFromTheAppAndTheServer()
    {
        INTRASERVICE.Cash_SetAppAmount(120);
        Assert.Equal(120, INTRASERVICE.Cash_GetAppAmount());
        // The surrounding quotes are stripped before parsing, so '450' sets 450.
        INTRASERVICE.Cash_CompareItemWithServer("'450'");
        Assert.Equal(450, INTRASERVICE.Cash_GetAppAmount());
        // A non-number and an empty quoted value are ignored, and the amount stays 450.
        INTRASERVICE.Cash_CompareItemWithServer("lots");
        INTRASERVICE.Cash_CompareItemWithServer("''");
        Assert.Equal(450, INTRASERVICE.Cash_GetAppAmount());
    }

    [Fact]
    public void S3_AjaxCountersReportsAndPushId()
    {
        Demo();
        // Each add returns the running total: 0 + 2 = 2, then 2 + 3 = 5.
        Assert.Equal(2, INTRASERVICE.Ajax_PPrefIntAdd(CTE.PPref.Int_Share, 2));
        Assert.Equal(5, INTRASERVICE.Ajax_PPrefIntAdd(CTE.PPref.Int_Share, 3));
        Assert.Equal(5, INTRASERVICE.Ajax_PPrefIntGet(CTE.PPref.Int_Share));
        // The report is filed under the device id, and it carries the counter as text and the push
        // key as Str_PushID.
        INTRASERVICE.Ajax_TestReport();
        Host.Frames(2);
        Dictionary<string, string> report = Server.Reports[SystemInfo.deviceUniqueIdentifier];
        Assert.Equal("5", report["Int_Share"]);
        Assert.Equal(INTRASERVICE.PushNotification_GetKey(), report["Str_PushID"]);
    }

    [Fact]
    public void S3_TheServerRefusesEveryReceipt()
    {
        Demo();
        var answers = new List<CTE.InAPP_CODE>();
        INTRASERVICE.DelegatePurchase = (code, item) => answers.Add(code);
        // Any receipt is refused, so the delegate gets PURCHASE_ERROR and Int_BuyERROR goes up
        // once.
        INTRASERVICE.Ajax_SendAppleRecpCheck("sb_coins_tier1", "signature", "{}");
        Host.Frames(2);
        Assert.Equal(new[] { CTE.InAPP_CODE.PURCHASE_ERROR }, answers);
        Assert.Equal(1, Counter(CTE.PPref.Int_BuyERROR));
    }

    [Fact]
    public void S3_RedeemAnswersTheLastReport()
    {
        Demo();
        INTRASERVICE.Cash_SetAppAmount(90);
        INTRASERVICE.Owned_StoreList(OWN.INVENTORY.Sonar, 3);
        // The report captures cash 90 and Sonar 3. Local values are then changed, so redeem must
        // restore them from the last report.
        INTRASERVICE.Ajax_TestReport();
        Host.Frames(2);
        INTRASERVICE.Cash_SetAppAmount(1);
        INTRASERVICE.Owned_StoreList(OWN.INVENTORY.Sonar, 0);
        var answers = new List<CTE.InAPP_CODE>();
        INTRASERVICE.DelegatePurchase = (code, item) => answers.Add(code);
        INTRASERVICE.InApp_Redeem();
        Host.Frames(2);
        Assert.Equal(new[] { CTE.InAPP_CODE.CB_STORE_REDEEM }, answers);
        Assert.Equal(90, INTRASERVICE.Cash_GetAppAmount());
        Assert.Equal(3, INTRASERVICE.Owned_StoreList(OWN.INVENTORY.Sonar));
    }

    [Fact]
    public void S3_InAppAnswersMapTheItemAndCountTheTier()
    {
        Demo();
        var answers = new List<KEY.InAPP_ITEM>();
        INTRASERVICE.DelegatePurchase = (code, item) => answers.Add(item);
        // An OK reply for a known id maps to that item and counts both Int_Buy and its tier. An
        // unknown id maps to none but still counts Int_Buy, giving 2. A denied reply maps to none
        // and counts only Int_BuyERROR.
        INTRASERVICE.InApp_ApplePurchaseReply("sb_coins_tier6", CTE.InAPP_CODE.PURCHASE_OK);
        INTRASERVICE.InApp_ApplePurchaseReply("unknown", CTE.InAPP_CODE.PURCHASE_OK);
        INTRASERVICE.InApp_ApplePurchaseReply("sb_coins_tier6", CTE.InAPP_CODE.PURCHASE_DENIED);
        Assert.Equal(new[] { KEY.InAPP_ITEM.sb_coins_tier6, KEY.InAPP_ITEM.none, KEY.InAPP_ITEM.none }, answers);
        Assert.Equal(2, Counter(CTE.PPref.Int_Buy));
        Assert.Equal(1, Counter(CTE.PPref.Int_BuyCashTier6));
        Assert.Equal(1, Counter(CTE.PPref.Int_BuyERROR));
    }

    [Fact]
    public void S4_LogglyKeepsBackLogsAndWarnings()
    {
        Demo();
        // Only the error and the exception are posted, each with the "[BAT_VISION] " prefix.
        // Sorting by Level puts Error before Exception.
        Debug.Log("S4 log");
        Debug.LogWarning("S4 warning");
        Debug.LogError("S4 error");
        Service<ServiceLoggly>.Instance.ReportException(new System.Exception("S4 exception"));
        Host.Frames(2);
        Dictionary<string, string>[] posted = Server.Logs.ToArray().Where(l => l["Message"].Contains("S4")).OrderBy(l => l["Level"]).ToArray();
        Assert.Equal(new[] { "[BAT_VISION] S4 error", "[BAT_VISION] S4 exception" }, posted.Select(l => l["Message"]));
        Assert.Equal(new[] { "Error", "Exception" }, posted.Select(l => l["Level"]));
        // The exception entry also carries the device id and the device model.
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, posted[1]["UID"]);
        Assert.Equal(SystemInfo.deviceModel, posted[1]["Device-Model"]);
    }

    [Fact]
    public void S5_AnalyticsTriggersPoolAndSend()
    {
        // Two adds give 2. Set accepts a bool, a string and an int.
        INTRASERVICE.Analytics_TriggerValueAdd(ANA.PPref.Plays);
        INTRASERVICE.Analytics_TriggerValueAdd(ANA.PPref.Plays);
        INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.SoundOn, true);
        INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.ShareVideo, "yes");
        INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.RoundsCount, 7);
        Assert.Equal(2, INTRASERVICE.Analytics_TriggerValueGetInt(ANA.PPref.Plays));
        Assert.True(INTRASERVICE.Analytics_TriggerValueGetBool(ANA.PPref.SoundOn));
        Assert.Equal("yes", INTRASERVICE.Analytics_TriggerValueGetStr(ANA.PPref.ShareVideo));
        // Only the pooled triggers are sent, as {2, "yes"}. The second SendPool sends an empty
        // set, which shows the pool was cleared, and SendAll sends all four triggers.
        INTRASERVICE.Analytics_TriggerPool(ANA.PPref.Plays);
        INTRASERVICE.Analytics_TriggerPool(ANA.PPref.ShareVideo);
        INTRASERVICE.Analytics_TriggerSendPool();
        INTRASERVICE.Analytics_TriggerSendPool();
        INTRASERVICE.Analytics_TriggerSendAll();
        Assert.Equal(new object[] { 2, "yes" }, AnalyticsService.Events[0].Value.Values);
        Assert.Empty(AnalyticsService.Events[1].Value);
        Assert.Equal(4, AnalyticsService.Events[2].Value.Count);
    }

    [Fact]
    public void S6_LocalMessagesShowScheduleAndCancel()
    {
        // A pop-up is recorded at once as "title: message".
        INTRASERVICE.PushNotification_LocalPopUpMsgShow("Bat", "Hello");
        Assert.Equal(new[] { "Bat: Hello" }, PushService.Shown);
        // Each delayed message gets its own id, so cancelling the first leaves only the second
        // scheduled.
        int first = INTRASERVICE.PushNotification_LocalMsgShow("Bat", "Later", 60);
        int second = INTRASERVICE.PushNotification_LocalMsgShow("Bat", "Much later", 600);
        Assert.NotEqual(first, second);
        Service<ServicePush>.Instance.LocalMsgDelayedCancel(first);
        Assert.Equal(new[] { second }, PushService.Scheduled.Keys);
        INTRASERVICE.PushNotification_LocalMsgDelayedCancelAll();
        Assert.Empty(PushService.Scheduled);
        // Clearing messages and badge empties the shown list as well.
        INTRASERVICE.PushNotification_ClearAllMsgAndBadge();
        Assert.Empty(PushService.Shown);
    }

    [Fact]
    public void S7_EveryplayHardwareTestPassesAtFifteenFps()
    {
        Demo();
        INTRASERVICE.Everyplay_Start();
        // After 125 frames at the default frame time the test stores a counter of 1 and Everyplay
        // reports ready.
        Host.Frames(125);
        Assert.Equal(1, PlayerPrefs.GetInt("EveryplayHardwareCounterOk"));
        Assert.True(INTRASERVICE.Everyplay_IsReady());
    }

    [Fact]
    public void S7_EveryplayIsOffBelowFifteenFps()
    {
        Demo();
        INTRASERVICE.Everyplay_Start();
        // A frame time of 0.1 s is 10 fps, below 15, so the test stores FAIL and recording stays
        // off.
        Time.nextDeltaTime = 0.1f;
        Host.Frames(125);
        Assert.Equal("FAIL", PlayerPrefs.GetString("EveryplayHardwareTest"));
        Assert.False(INTRASERVICE.Everyplay_IsReady());
        Assert.False(INTRASERVICE.Everyplay_IsRecordingReady());
        Assert.False(Everyplay.IsRecording());
    }

    [Fact]
    public void S8_InAppItemInfoAndProcessingTimeout()
    {
        Demo();
        // Before store data arrives, price and description are null for both known and unknown
        // ids.
        Assert.Null(INTRASERVICE.InAPP_ItemGetInfo(KEY.InAPP_ITEM.sb_coins_tier1).price);
        Assert.Null(Service<ServiceInApp>.Instance.GetItemInfo("none").descr);
        Assert.Null(Service<ServiceInApp>.Instance.GetItemInfo("sb_coins_tier1").descr);
        // The purchase still counts as processing after 590 frames and is cleared by 605.
        INTRASERVICE.InApp_Purchase(KEY.InAPP_ITEM.sb_coins_tier1);
        Host.Frames(590);
        Assert.True(INTRASERVICE.InApp_IsProcessing());
        Host.Frames(15);
        Assert.False(INTRASERVICE.InApp_IsProcessing());
    }

    [Fact]
    public void S9_BannersSwitchShowAndHideTogether()
    {
        Demo();
        INTRASERVICE.AdsBanner_Create_AdMob();
        INTRASERVICE.AdsBanner_Create_StartApp();
        // With a switch time of 1, showing both banners counts 2 loads. After 62 frames each has
        // reloaded once, giving 4.
        INTRASERVICE.AdsBanner_SetSwitchTime(1);
        Host.Frames(1);
        INTRASERVICE.AdsBanner_Show();
        Assert.True(INTRASERVICE.AdsBanner_IsDisplay_AdMob() && INTRASERVICE.AdsBanner_IsDisplay_StartApp());
        Assert.Equal(2, Counter(CTE.PPref.Int_BnrLoad));
        Host.Frames(62);
        Assert.Equal(4, Counter(CTE.PPref.Int_BnrLoad));
        // Hiding stops display and further loads: the count stays 4. Both banners stay alive or
        // loaded after being hidden.
        INTRASERVICE.AdsBanner_Hide();
        Assert.False(INTRASERVICE.AdsBanner_IsDisplay());
        Host.Frames(62);
        Assert.Equal(4, Counter(CTE.PPref.Int_BnrLoad));
        Assert.True(INTRASERVICE.AdsBanner_IsAlive_AdMob() && INTRASERVICE.AdsBanner_IsLoaded_StartApp());
    }
}
