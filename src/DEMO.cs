/*
 * A test screen that draws, with Unity's immediate-mode GUI, a grid of buttons for each
 * INTRASERVICE feature: game center, share and promo, push, AdMob and StartApp banners, videos,
 * analytics and Everyplay. A status box at the bottom shows the current state. Start registers the
 * purchase and advertise callbacks before GlobalInit. Those callbacks only write fields, which the
 * next OnGUI pass reads into the status text. Button and Label each move their own cursor, which
 * OnGUI resets at the start of every pass, so the order of the calls (blank cells included)
 * decides where everything lands.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DEMO : MonoBehaviour
{
    /// <summary>
    /// Stays false until a video callback arrives; with UnityAdVideoFinishedOK it picks one of
    /// three video status lines.
    /// </summary>
    private bool UnityAdVideoStarted = false;
    private bool UnityAdVideoFinishedOK = false;

    #region GUI / LAYOUT

    /// <summary>
    /// Both offsets feed the layout; Y_OFFSET is also used for the horizontal gap between button
    /// columns.
    /// </summary>
    private const float X_OFFSET = 10;
    private const float Y_OFFSET = 10;
    private const int SMALL_SCREEN_SIZE = 800;
    private const int LARGE_FONT_SIZE = 34;
    private const int SMALL_FONT_SIZE = 24;
    private const int LARGE_WIDTH = 380;
    private const int SMALL_WIDTH = 160;
    private const int LARGE_HEIGHT = 100;
    private const int SMALL_HEIGHT = 40;

    /// <summary>
    /// Button cursor: four cells per row, with the row advancing when the column passes 3.
    /// </summary>
    private int _column = 0;
    private int _row = 0;
    /// <summary>
    /// Label cursor: each label takes a whole row, so _column2 goes back to 0 right after each
    /// call.
    /// </summary>
    private int _column2 = 0;
    private int _row2 = 0;

    #endregion

    #region CALLBACK - ADVERTISE

    /// <summary>
    /// Logs, and keeps a video's result for the status text; codes not listed are ignored.
    /// </summary>
    private void CallBack_Advertise(CTE.ADVERTISE_CODE code)
    {
        switch (code)
        {
            case CTE.ADVERTISE_CODE.VIDEO_REWARD_OK:
                Debug.Log("* * * (DEMO AUTO) Advertise CALLBACK VIDEO OK");
                // A rewarded finish marks the video both as started and as finished well.
                UnityAdVideoStarted = UnityAdVideoFinishedOK = true;
                break;
            case CTE.ADVERTISE_CODE.VIDEO_REWARD_ABORT:
                Debug.Log("* * * (DEMO AUTO) Advertise CALLBACK VIDEO ABORT");
                // An abort still counts as started, so the status line shows ABORTED instead of
                // Ready.
                UnityAdVideoStarted = true;
                UnityAdVideoFinishedOK = false;
                break;

            case CTE.ADVERTISE_CODE.BANNER_CLICK:
                Debug.Log("* * * (DEMO AUTO) Advertise CALLBACK BANNER CLICKED");
                break;
        }
    }

    #endregion

    #region CALLBACK - PURCHASE

    /// <summary>
    /// Both texts are kept as enum names for the status box, which shows them only while
    /// InApp_IsReady is true.
    /// </summary>
    private void CallBack_Purchase(CTE.InAPP_CODE code, KEY.InAPP_ITEM item)
    {
        // Both fields are overwritten on every callback, so the status shows only the latest code
        // and item.
        text_purchase_sts = code.ToString();
        text_purchase_sku = item.ToString();
        switch (code)
        {
            case CTE.InAPP_CODE.INFO_RECEIVED:
                Debug.Log("* * * (DEMO AUTO) InApp CALLBACK INFO RECEIVED");
                break;

            case CTE.InAPP_CODE.PURCHASE_OK:
                Debug.Log("* * * (DEMO AUTO) InApp CALLBACK PURCHASE OK");
                break;

            case CTE.InAPP_CODE.PURCHASE_ERROR:
                Debug.Log("* * * (DEMO AUTO) InApp CALLBACK PURCHASE ERROR");
                break;
        }
    }

    #endregion

    #region UNITY - START

    // Use this for initialization
    void Start()
    {
        Debug.Log("* * * (DEMO AUTO) -------- STARTED ------");

        //TEST PURPOSE
        INTRASERVICE.DelegatePurchase = CallBack_Purchase;
        // Set before GlobalInit so callbacks raised during initialisation already reach this
        // instance.
        INTRASERVICE.DelegateAdvertise = CallBack_Advertise;

        //TEST PURPOSE: 
        INTRASERVICE.GlobalInit();
    }

    #endregion

    #region UNITY - ONGUI & BUTTON

    // All OnGUI stuff must be called here in the correct way
    void OnGUI()
    {
        // OnGUI can run more than once per frame (layout and repaint events), so without this
        // reset every pass would keep drawing further down.
        _column = 0;
        _row = 0;
        _column2 = 0;
        _row2 = 0;

        #region  LEADERBOARD

        //--- DISPLAY CURRENT VALUES OR NOT SUPPORTED PLATFORM ---// 

        //SAME CALL FOR IOS OR ANDROID
        long score = INTRASERVICE.GameCenter_LeaderboardGet(KEY.GameCenter_Leaderboard_Itens.Leader);
        float medals = INTRASERVICE.GameCenter_AchievementGet(KEY.GameCenter_Achievements_Itens.Achv1);
        Label("GAME CENTER: Score=" + score.ToString() + "  Medals=" + medals.ToString(), Color.white);

        // Green means ready and red means not ready; the buttons stay clickable either way.
        Color cor = INTRASERVICE.GameCenter_IsReady() ? Color.green : Color.red;
        if(Button("AUTH", cor)) { INTRASERVICE.GameCenter_Authenticate(); }
        if(Button("LEAD", cor)) { INTRASERVICE.GameCenter_LeaderboardShow(); }
        if(Button( "ACHV", cor)) { INTRASERVICE.GameCenter_AchievementShow(); }

        // An empty string only uses up a cell or row without drawing it; here it fills the fourth
        // column so the next buttons start a new row.
        Button ("");
        Label("");
        if (INTRASERVICE.GameCenter_IsReady())
        {
            if (Button( "+Scr", Color.white))
            {
                // Reads the current score again and submits it plus 10, e.g. 40 becomes 50.
                var score2 = INTRASERVICE.GameCenter_LeaderboardGet(KEY.GameCenter_Leaderboard_Itens.Leader) + 10;
                INTRASERVICE.GameCenter_LeaderboardSet(KEY.GameCenter_Leaderboard_Itens.Leader, score2);
            }
            if (Button( "+Ach", Color.white))
            {
                var ach2 = INTRASERVICE.GameCenter_AchievementGet(KEY.GameCenter_Achievements_Itens.Achv1) + 10;
                INTRASERVICE.GameCenter_AchievementSet(KEY.GameCenter_Achievements_Itens.Achv1, ach2);
            }
        }
        else
        {
            // A single space is not empty, so these draw visible blank buttons that hold the same
            // two cells.
            Button(" ");
            Button(" ");
        }

        #endregion

        #region  IN APP

        // The in-app section draws nothing and only uses up five button cells.
        Button("");
        Button("");

        cor = INTRASERVICE.InApp_IsReady() ? Color.green : Color.red;

        Button("");
        Button("");
        Button("");

        #endregion

        #region .... SHARE   -  PROMO   -   FACEBOOK

        Label("SHARE  -  PROMO   -   FACEBOOK", Color.white);

        cor = INTRASERVICE.Ajax_IsReady()? Color.green : Color.red;
        // SHARE is always green, whatever the state of Ajax.
        if (Button("SHARE", Color.green)) { INTRASERVICE.Share_Image(); }
        // Opens whatever link Ajax_GetPromoLink returns at the moment of the click.
        if (Button("PROMO", cor)){ INTRASERVICE.Ajax_GoToPromoLink(INTRASERVICE.Ajax_GetPromoLink()); }
        if (Button("RATE", cor)) { INTRASERVICE.Ajax_GoToRateLink(); }
        Button("");


        #endregion

        #region .... PUSH NOTIFICATION

        Label("PUSH NOTIFICATION", Color.white);
        if (Button("CLEAR", Color.white)) { INTRASERVICE.PushNotification_ClearAllMsgAndBadge(); }
        if (Button("SET PUSH", Color.white)) { INTRASERVICE.PushNotification_SetAutoServerEchoMsg("111", "IAM BACK"); }
        Button("");
        Button("");

        #endregion

        #region .... ADMOB

        Label("BANNER AdMob   << IsDIsplayed    --   IsLoaded >> ", Color.white);
        // cor1 follows the shown state and colours SHOW/HIDE; cor2 follows the loaded state and
        // colours CREATE/DESTROY. The "off" colour is yellow, not red.
        Color cor1 = INTRASERVICE.AdsBanner_IsDisplay_AdMob() ? Color.green : Color.yellow;
        Color cor2 = INTRASERVICE.AdsBanner_IsLoaded_AdMob() ? Color.green : Color.yellow;

        if (Button("CREATE", cor2)) { INTRASERVICE.AdsBanner_Create_AdMob(); }
        if(Button("DESTROY", cor2)) { INTRASERVICE.AdsBanner_Destroy_AdMob(); }
        if (Button("SHOW", cor1)) { INTRASERVICE.AdsBanner_Show_AdMob(); }
        if(Button("HIDE", cor1)) { INTRASERVICE.AdsBanner_Hide_AdMob(); }

        #endregion

        #region .... STARTAPP

        Label("BANNER StarApp  << IsDIsplayed    --   IsLoaded >> ", Color.white);
        cor1 = INTRASERVICE.AdsBanner_IsDisplay_StartApp()? Color.green : Color.yellow;
        cor2 = INTRASERVICE.AdsBanner_IsLoaded_StartApp()? Color.green:Color.yellow;

        if (Button("CREATE", cor2)) { INTRASERVICE.AdsBanner_Create_StartApp(); }
        if (Button("DESTROY", cor2)) { INTRASERVICE.AdsBanner_Destroy_StartApp(); }
        if (Button("SHOW", cor1)) { INTRASERVICE.AdsBanner_Show_StartApp(); }
        if (Button("HIDE", cor1)) { INTRASERVICE.AdsBanner_Hide_StartApp(); }

        #endregion

        #region .... VIDEO

        // The label also shows the number of StartApp videos, read again on every pass.
        Label("VIDEO Any / UnityAds / StartApp (" + INTRASERVICE.AdsVideo_QtyVideos_StartApp() + ")", Color.white);

        cor = INTRASERVICE.AdsVideo_IsReady() ? Color.green : Color.red;
        Color cor4 = INTRASERVICE.AdsVideo_IsReady_UnityAds() ? Color.green : Color.red;
        Color cor3 = INTRASERVICE.AdsVideo_IsReady_StartApp() ? Color.green : Color.red;
        // ANY goes through the generic play call; the next two target one network each.
        if (Button("ANY", cor)) { INTRASERVICE.AdsVideo_Play(); }
        if (Button("UnityAds", cor4)) { INTRASERVICE.AdsVideo_Play_UnityAds(); }
        if (Button("StartApp", cor3)) { INTRASERVICE.AdsVideo_Play_StartApp(); }
        Button("");


        #endregion

        #region .... ANALYTICS

        Label("Unity Analytics Register Events");

        if (Button("USER", Color.white))    { INTRASERVICE.Analytics_DEBUG_ONLY_SendUserInfo();  }
        if (Button("CUSTOM", Color.white))  { INTRASERVICE.Analytics_DEBUG_ONLY_SendCustomData(); }
        if (Button("PURCH", Color.white))   { INTRASERVICE.Analytics_DEBUG_ONLY_ValidatePurchase(); }

        Button("");

        #endregion

        #region .... EVERYPLAY

        if (INTRASERVICE.Everyplay_IsRecording()) //TRUE if he is already recording
        {
            Label("Everyplay >> Recording ...");
        }
        else
        {
            Label("Everyplay");
        }

        cor = INTRASERVICE.Everyplay_IsRecordingReady() ? Color.green : Color.red;

        // When Everyplay is not ready, four blank buttons fill the row so ALL INIT and GAME keep
        // their cells.
        if (INTRASERVICE.Everyplay_IsReady())
        {
            if (Button("START", cor)) { INTRASERVICE.Everyplay_Start(); }
            if (Button("STOP", cor)) { INTRASERVICE.Everyplay_Stop(); }
            if (Button("PLAY", cor)) { INTRASERVICE.Everyplay_Playback(); }
            if (Button("SHARE", cor)) { INTRASERVICE.Everyplay_Share(); }
        }
        else
        {
            Button(" ");
            Button(" ");
            Button(" ");
            Button(" ");
        }

        #endregion

        #region .... .... ....  LAST BUTTONS

        // Runs GlobalInit again; the delegates set in Start remain assigned.
        if (Button("ALL INIT", Color.yellow)) { INTRASERVICE.GlobalInit(); }
        // Loading by name needs a scene called Main in the build settings.
        if (Button("GAME", Color.yellow)) { SceneManager.LoadScene( "Main"); }


        #endregion

        #region LOG DEBUG

        GUIStyle title_style = new GUIStyle(GUI.skin.textArea);
        title_style.fontSize = 16;
        title_style.normal.textColor = Color.yellow;

        // The status text is rebuilt from scratch on every pass.
        text = "";

        if(INTRASERVICE.GameCenter_IsReady()) { text += "GameCenter : Authorized\n"; }
        else { text += "GameCenter : ...\n"; }

        // sts and sku stay empty until the first purchase callback.
        if(INTRASERVICE.InApp_IsReady()) { text += "InAPP           : Can Buy (" + text_purchase_sts + ") sku: " + text_purchase_sku + "\n"; }
        else { text += "InAPP           : USER CANNOT BUY!\n"; }

        // Readiness comes from the generic video check, while the started and finished flags come
        // only from callbacks and are never cleared, so the last result stays on screen.
        if (INTRASERVICE.AdsVideo_IsReady())
        {
            if (UnityAdVideoStarted)
            {
                if (UnityAdVideoFinishedOK) { text += "UnityAd        : Video FINISHED Ok !\n"; }
                else { text += "UnityAd        : Video ### ABORTED ###\n"; }
            }
            else
            {
                text += "UnityAd        : Video Ready\n";
            }
        }
        else { text += "UnityAd        : ...\n"; }

        if (INTRASERVICE.Ajax_IsReady()) { text += "PromoLink   : " + INTRASERVICE.Ajax_GetPromoLink() + "\n"; }
        else { text += "PromoLink   : ...\n"; }

        if (INTRASERVICE.PushNotification_IsReady())
        {
            string pushId = INTRASERVICE.PushNotification_GetKey();
            // Ids longer than 25 characters are cut to their first 20; an id of 24 stays whole and
            // one of 30 becomes 20.
            if (pushId.Length > 25) { pushId = pushId.Substring(0, 20); }
            text += "PushID         : " + pushId + "\n";
        }
        else { text += "PushID         : ...\n"; }

        // Placed from _row2, below the last label row; it is four cells wide and two cell heights
        // tall.
        GUI.TextArea(new Rect(X_OFFSET, _row2 * Y_OFFSET + (_row2 + 1) * height / 2 + Y_OFFSET + 5, width * 4, height * 2), text, title_style);

        #endregion

    }

    #endregion

    #region GUI UTILS - GET SIZE + BUTTON + LABEL

    private float width;
    private float height;
    private string text = "";
    private string text_purchase_sku = "";
    private string text_purchase_sts = "";

    /// <summary>
    /// Called on every draw, so sizes follow resolution changes; at 1920x1080, width is about 376.5
    /// and height about 113.7.
    /// </summary>
    private void GetSize()
    {
        width = (Screen.width / 5.1f);
        height = (Screen.height / 9.5f);
    }

    private bool Button(string text, Color cor_text = default(Color))
    {
        GetSize();
        // default(Color) equals Color.clear, so a button drawn without a colour, or with an
        // explicit clear, gets gray text.
        if (cor_text == Color.clear) cor_text = Color.gray;

        GUIStyle button_style = new GUIStyle(GUI.skin.button);
        button_style.fontSize = 18;
        button_style.fixedHeight = height / 3;
        button_style.fixedWidth = width;
        button_style.normal.textColor = cor_text;

        bool ok = false;
        // With empty text nothing is drawn and the result is false, but the cursor still moves on
        // below.
        if (text != string.Empty)
        {
            // x = 10 + col*20 + col*width and y = 28 + row*10 + row*height/2; with width 376.5,
            // column 2 gives x = 803.
            ok = GUI.Button(new Rect(X_OFFSET + (_column * Y_OFFSET * 2) + (_column * width), Y_OFFSET + (_row * Y_OFFSET) + (_row * height / 2) + Y_OFFSET + 8, width, height / 3), text, button_style);
        }
        _column++;
        if (_column > 3)
        {
            _column = 0;
            _row++;
        }

        if (ok)
        {
            // Needs an AudioSource on the same GameObject; otherwise GetComponent returns null and
            // this line throws.
            GetComponent<AudioSource>().Play();
        }

        return ok;
    }

    private void Label(string text, Color cor = default(Color))
    {
        GetSize();
        // Labels drawn without a colour default to white instead of gray.
        if (cor == Color.clear) cor = Color.white;

        GUIStyle label_style = new GUIStyle();
        label_style.fontSize = 20;
        label_style.normal.textColor = cor;

        // A label spans 1.9 cell widths and a quarter of the cell height.
        GUI.Label(new Rect(X_OFFSET + (_column2 * Y_OFFSET * 2.2f) + (_column2 * width), (_row2 * Y_OFFSET) + (_row2 * height / 2) + (height * 0.05f), width * 1.9f, height / 4), text, label_style);
        _column2++;
        // Always true after the increment, so every label moves to a new row.
        if (_column2 > 0)
        {
            _column2 = 0;
            _row2++;
        }
    }

    #endregion

}
