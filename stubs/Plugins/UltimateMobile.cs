// Stand-in for the cross-platform game services and billing plugin (UM_*, SA_Singleton): sign-in,
// leaderboards and achievements kept in memory; its store connects and lists no products.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
    static T instance;
    static SA_Singleton() { Host.Resets.Add(() => instance = default(T)); }
    public static T Instance { get { return instance == null ? instance = new T() : instance; } }
}

public enum UM_TimeSpan { ALL_TIME }
public enum UM_CollectionType { GLOBAL }

public class UM_Score
{
    readonly long score;
    public UM_Score(long score) { this.score = score; }
    public override string ToString() { return score.ToString(); }
}

public class UM_Error
{
    public int Code;
    public string Description;
}

public class UM_LeaderboardResult
{
    public bool IsSucceeded = true;
    public UM_Error Error = new UM_Error();
}

public class UM_GameServiceManager
{
    static UM_GameServiceManager() { Host.Resets.Add(() => OnPlayerConnected = OnPlayerDisconnected = null); Host.Resets.Add(() => ActionScoreSubmitted = null); }

    public static event Action OnPlayerConnected, OnPlayerDisconnected;
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

    readonly Dictionary<string, long> scores = new Dictionary<string, long>();
    readonly Dictionary<string, float> achievements = new Dictionary<string, float>();

    /// <summary>The panel last opened, "Leaderboards" or "Achievements".</summary>
    public string OpenPanel;

    /// <summary>
    /// Raises OnPlayerConnected at once with no sign-in, where the plugin first signs the player in
    /// with the platform's game service.
    /// </summary>
    public void Connect() { if (OnPlayerConnected != null) OnPlayerConnected(); }
    /// <summary>
    /// Only records the panel's name; no screen opens, unlike the plugin, which shows the
    /// platform's own leaderboard or achievement UI.
    /// </summary>
    public void ShowLeaderBoardsUI() { OpenPanel = "Leaderboards"; }
    public void ShowAchievementsUI() { OpenPanel = "Achievements"; }

    /// <summary>
    /// Keeps the score in memory and reports success at once, with no round trip to the platform's
    /// servers.
    /// </summary>
    public void SubmitScore(string id, long score)
    {
        scores[id] = score;
        if (ActionScoreSubmitted != null) ActionScoreSubmitted(new UM_LeaderboardResult());
    }

    public UM_Score GetCurrentPlayerScore(string id, UM_TimeSpan span, UM_CollectionType collection)
    {
        return new UM_Score(scores.TryGetValue(id, out long score) ? score : 0);
    }

    public void IncrementAchievement(string id, float percentages) { achievements[id] = GetAchievementProgress(id) + percentages; }

    public float GetAchievementProgress(string id) { return achievements.TryGetValue(id, out float progress) ? progress : 0; }
}

public class UM_InAppProduct
{
    public string id, Description, CurrencyCode, ActualPrice;
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_PurchaseInfo
{
    public string Receipt;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
    public UM_PurchaseInfo IOS_PurchaseInfo;
}

public class UM_InAppPurchaseManager
{
    static UM_InAppPurchaseManager() { Host.Resets.Add(() => OnBillingConnectFinishedAction = null); }

    public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;

    /// <summary>Connects to the store, answered in the next frame.</summary>
    public void Connect()
    {
        Host.Later(() => { if (OnBillingConnectFinishedAction != null) OnBillingConnectFinishedAction(new UM_BillingConnectionResult { isSuccess = true }); });
    }

    /// <summary>The store lists no products.</summary>
    public UM_InAppProduct GetProductById(string id) { return null; }
}
