public class KEY : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// none = 0 is the value used for unmatched ids; the other names must match the store product
    /// ids exactly, because the callback compares them with ToString.
    /// </summary>
    public enum InAPP_ITEM { none = 0, sb_coins_tier1, sb_coins_tier3, sb_coins_tier6 }
    public enum GameCenter_Leaderboard_Itens { Leader }
    public enum GameCenter_Achievements_Itens { Achv1, Achv2, Achv3, Achv4, Achv5 }

    public const string Loggly_Token = "YOUR_LOGGLY_TOKEN";
    public static string appName = "BAT_VISION";
    public static string appVersion = "1.0";
    // The game's own web server (ServiceAjax); each run points it at its server
    public static string ajaxURL = "http://127.0.0.1:8080/";

}
