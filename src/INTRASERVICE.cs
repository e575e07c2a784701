/*
 * Acts as a static front door between the game and a set of Service<T> singletons: ads, Game
 * Center, push, in-app purchase, Ajax, analytics, sharing, Everyplay, cash and owned items.
 * GlobalInit starts the ad, Game Center, push, in-app and Ajax services, and hands
 * myCallBack_Advertise and myCallBack_InApp to the ad and in-app services. Service events
 * therefore come back here, are counted through Ajax_PPrefIntAdd, and are then passed to the game
 * through the static DelegateAdvertise and DelegatePurchase. The static methods share two pieces
 * of state: the video debounce timer, which is counted down by the instance's Update, and the
 * cache of store item details, which is filled when INFO_RECEIVED arrives. An instance in the
 * scene is needed so that Awake and Update run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class INTRASERVICE : MonoBehaviour
{
	
    /// <summary>
    /// The explicit numbers fix the underlying int of each value. MESSAGE_RECEIVER takes this type.
    /// </summary>
    public enum MSG_TYPE { PURCHASE_OK = 0, PURCHASE_ERROR = 1 }
    public enum CASH_BANK { THIS_DEVICE = 0, ALL_DEVICES = 1 }

    static Dictionary<string, int> bt;

    // 
    // GLOBAL INIT
    // 
    public static void GlobalInit()
    {
        // 
        // ADS
        // 
        AdsInit_ServiceUnityAds();
        // Each ad network is given the same myCallBack_Advertise, so banner and video events from
        // all three go through one switch.
        AdsInit_ServiceStartApp();
        AdsInit_ServiceAdMob();
        // 
        // GameCenter
        // 
        GameCenter_Authenticate();
        // 
        // PushNotification
        // 
        PushNotification_Register();
        //
        // IN APP
        //
        InApp_Init();
        // 
        // Ajax
        // 
        Ajax_Init();
    }
    

    // 
    // GAME DELEGATES
    //

    public delegate void MultiDelegateAdvertise( CTE.ADVERTISE_CODE code );
    /// <summary>
    /// The item defaults to none. Only the PURCHASE_OK relay passes a resolved item; INFO_RECEIVED,
    /// PURCHASE_ERROR and the store-update relay pass none.
    /// </summary>
    public delegate void MultiDelegatePurchase( CTE.InAPP_CODE code, KEY.InAPP_ITEM item = KEY.InAPP_ITEM.none );

    /// <summary>
    /// These are multicast and may be null. Every invoke below is guarded, so with no subscriber an
    /// event is only counted.
    /// </summary>
    public static MultiDelegateAdvertise DelegateAdvertise;
    public static MultiDelegatePurchase DelegatePurchase;

    void Awake()
    {
        // This subscribes an instance method, so Everyplay_OnUploaded can only fire once an
        // INTRASERVICE component has run Awake.
        Service<ServiceEveryplay>.Instance.OnUploaded += everyplay_UploadDidComplete;
    }

    /// <summary>
    /// The game assigns this hook; it is raised from everyplay_UploadDidComplete when the Everyplay
    /// service reports an upload.
    /// </summary>
    public static Action Everyplay_OnUploaded;

    void everyplay_UploadDidComplete()
    {
        // The null check lets uploads finish quietly when the game has set no handler.
        if( Everyplay_OnUploaded != null )
        {
            Everyplay_OnUploaded();
        }
    }


    // 
    // ADVERTISE SERVICE CALLBACK !!!
    // 

    public delegate void MyCallBack_Advertise( CTE.ADVERTISE_CODE code, CTE.ADVERTISE_SERVICE service );
    /// <summary>
    /// Each listed code is first relayed to the game and then counted. BANNER_DISPLAY also gets a
    /// per-network count for AdMob or StartApp, while any other service value only increments the
    /// general Int_BnrLoad. For example, an AdMob display adds 1 to Int_BnrLoad and 1 to
    /// Int_BnrLoad_AdMob. Codes that are not listed are neither relayed nor counted.
    /// </summary>
    public static void myCallBack_Advertise( CTE.ADVERTISE_CODE code, CTE.ADVERTISE_SERVICE service )
    {
        // 
        // BASED on the CODE , RELAY TO THE MAIN GAME CODE !!!!
        // 

        switch( code )
        {
            case CTE.ADVERTISE_CODE.BANNER_CLICK:
                if( DelegateAdvertise != null ) { DelegateAdvertise( CTE.ADVERTISE_CODE.BANNER_CLICK ); }
                INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_BnrClick, 1 );
                break;
            case CTE.ADVERTISE_CODE.BANNER_DISPLAY:
                if( DelegateAdvertise != null ) { DelegateAdvertise( CTE.ADVERTISE_CODE.BANNER_DISPLAY ); }
                INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_BnrLoad, 1 );
                switch( service )
                {
                    case CTE.ADVERTISE_SERVICE.ADMOB:
                        INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_BnrLoad_AdMob, 1 );
                        break;
                    case CTE.ADVERTISE_SERVICE.STARTAPP:
                        INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_BnrLoad_StartApp, 1 );
                        break;
                }
                break;
            case CTE.ADVERTISE_CODE.VIDEO_REWARD_OK:
                if( DelegateAdvertise != null ) { DelegateAdvertise( CTE.ADVERTISE_CODE.VIDEO_REWARD_OK ); }
                INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_VideoDone, 1 );
                break;
            case CTE.ADVERTISE_CODE.VIDEO_REWARD_ABORT:
                if( DelegateAdvertise != null ) { DelegateAdvertise( CTE.ADVERTISE_CODE.VIDEO_REWARD_ABORT ); }
                INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_VideoError, 1 );
                break;
        }

    }


    // 
    // ADVERTISE SERVICE INIT
    // 

    public static void AdsInit_ServiceUnityAds()
    {
        Service<ServiceUnityAds>.Instance.Init( myCallBack_Advertise );
    }

    public static void AdsInit_ServiceStartApp()
    {
        // StartApp and AdMob are both set up with their banners at the bottom of the screen.
        Service<ServiceStartApp>.Instance.Init( myCallBack_Advertise, ServiceStartApp.BannerPosition.BOTTOM );
    }

    public static void AdsInit_ServiceAdMob()
    {
        Service<ServiceAdMob>.Instance.Init( myCallBack_Advertise, ServiceAdMob.BannerPosition.BOTTOM );
    }

    // 
    // INTERSTITIAL VIDEO
    // 

    public static bool AdsVideo_IsReady()
    {
        // The check short-circuits: StartApp is only asked when UnityAds has no video ready.
        if( AdsVideo_IsReady_UnityAds() ||
            AdsVideo_IsReady_StartApp() )
        { return true; }

        return false;
    }

    public static bool AdsVideo_IsReady_UnityAds()
    {
        if( Service<ServiceUnityAds>.Instance.IsVideoReady() ) { return true; }

        return false;
    }

    public static bool AdsVideo_IsReady_StartApp()
    {
        if( Service<ServiceStartApp>.Instance.IsVideoReady() ) { return true; }

        return false;
    }

    /// <summary>
    /// Passes StartApp's video count through unchanged.
    /// </summary>
    public static int AdsVideo_QtyVideos_StartApp()
    {
        return Service<ServiceStartApp>.Instance.QtyVideos( );
    }

    /// <summary>
    /// Holds the seconds left before AdsVideo_Play will act again. A successful play sets it to 2.0
    /// and Update runs it down, so taps within two seconds are ignored. It only decreases while an
    /// enabled instance's Update runs.
    /// </summary>
    static float video_button_debaunce = 0; // RETICENCE to INTERSTITIAL SHOW up
    void Update()
    {
        // Subtracts the frame time and then clamps to zero. For example, 0.01 minus a deltaTime of
        // 0.016 gives -0.006, which is reset to 0, so the > 0 test in AdsVideo_Play ends cleanly.
        if( video_button_debaunce > 0 ) { video_button_debaunce -= Time.deltaTime; }
        if( video_button_debaunce < 0 )	{ video_button_debaunce = 0; }

    }

    /// <summary>
    /// The first entry of the locally stored priority list picks the network to try. If that
    /// network is not ready, or the entry is unknown, the method falls back to UnityAds and then
    /// StartApp. If no network is ready, nothing plays and the debounce stays at zero.
    /// </summary>
    public static void AdsVideo_Play( int which_video = 0 )
    {
        if( video_button_debaunce > 0 ) { return; }

        // 
        // loop in order SEARCHING for a first CHOICE to load
        // 
        string DefVideoListString = Service<ServiceAjax>.Instance.PPrefLocalStrGet( ServiceAjax.PPrefLocal.Config_LAST_PRIORITY_LIST_RECEIVED_VIDEO );
        Debug.Log( "* * * (INTRASERVICE) Star Video LINK of LIST RECEIVED: " + DefVideoListString );
	
        // Only the first comma-separated entry is used. For "VIDEO_STARTAPP,VIDEO_UNITYADS",
        // StartApp is tried first and the second name is ignored. Split on an empty string returns
        // one empty entry, which takes the default branch.
        string[] Pre_Split = DefVideoListString.Split( new Char[] {','} );
        if( Pre_Split.Length > 0 )
        {
            switch( Pre_Split[0] )
            {
                case "VIDEO_UNITYADS":
                    if( Service<ServiceUnityAds>.Instance.IsVideoReady() == true ) 
                    {
                        Debug.Log( "* * * (INTRASERVICE) Star Video FIRST CHOICE 'UnityAds'" );
                        AdsVideo_Play_UnityAds();
                        video_button_debaunce = ( 2.0f ); // RETICENCE to INTERSTITIAL SHOW up
                        return;
                    }
                    // The break with the chosen network not ready drops to the fallback after the
                    // switch, which tries UnityAds and then StartApp.
                    break;
                case "VIDEO_STARTAPP":
                    if( Service<ServiceStartApp>.Instance.IsVideoReady() == true ) 
                    {
                        Debug.Log( "* * * (INTRASERVICE) Star Video FIRST CHOICE 'StartApp'" );
                        AdsVideo_Play_StartApp();
                        video_button_debaunce = ( 2.0f ); // RETICENCE to INTERSTITIAL SHOW up
                        return;
                    }
                    break;
                // An unknown or empty first entry tries UnityAds and then StartApp, and logs the
                // choice as an error.
                default:
                    if( Service<ServiceUnityAds>.Instance.IsVideoReady() == true ) 
                    {
                        Debug.LogError( "# # # (INTRASERVICE) Star Video DEFAULT 'UnityAds'" );
                        AdsVideo_Play_UnityAds();
                        video_button_debaunce = ( 2.0f ); // RETICENCE to INTERSTITIAL SHOW up
                        return;
                    }
                    if( Service<ServiceStartApp>.Instance.IsVideoReady() == true ) 
                    {
                        Debug.LogError( "# # # (INTRASERVICE) Star Video DEFAULT 'Start App'" );
                        AdsVideo_Play_StartApp();
                        video_button_debaunce = ( 2.0f ); // RETICENCE to INTERSTITIAL SHOW up
                        return;
                    }
                    break;
            }
        }


        // This fallback is reached only when the switch found its chosen network not ready. It is
        // the same order as the default branch.
        if( Service<ServiceUnityAds>.Instance.IsVideoReady() == true ) 
        {
            Debug.LogError( "# # # (INTRASERVICE) Star Video OUT LOOP 'UnityAds'" );
            AdsVideo_Play_UnityAds();
            video_button_debaunce = ( 2.0f ); // RETICENCE to INTERSTITIAL SHOW up
            return;
        }
        if( Service<ServiceStartApp>.Instance.IsVideoReady() == true ) 
        {
            Debug.LogError( "# # # (INTRASERVICE) Star Video OUT LOOP 'StartApp'" );
            AdsVideo_Play_StartApp();
            video_button_debaunce = ( 2.0f ); // RETICENCE to INTERSTITIAL SHOW up
            return;
        }

    }

    /// <summary>
    /// Readiness is checked before the counters are touched, so a false return leaves Int_VideoShow
    /// and Int_VideoShow_UnityAds unchanged.
    /// </summary>
    public static bool AdsVideo_Play_UnityAds()
    {

        if( Service<ServiceUnityAds>.Instance.IsVideoReady() == false )
        {
            return false;
        }

        INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_VideoShow, 1 );
        INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_VideoShow_UnityAds, 1 );

        Service<ServiceUnityAds>.Instance.Play();

        return true;
    }

    /// <summary>
    /// Unlike the UnityAds variant, this one does not check readiness: every call counts a show,
    /// calls Play and returns true. AdsVideo_Play checks IsVideoReady before calling it.
    /// </summary>
    public static bool AdsVideo_Play_StartApp()
    {
        INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_VideoShow, 1 );
        INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_VideoShow_StartApp, 1 );

        Service<ServiceStartApp>.Instance.Play();

        return true;
    }



    //
    // MSG_RECEIVER
    // 
    public static void MESSAGE_RECEIVER( MSG_TYPE type, string value )
    {
        // Every branch only breaks, so calling this method has no effect for either message type.
        switch( type )
        {
            case MSG_TYPE.PURCHASE_OK:
            case MSG_TYPE.PURCHASE_ERROR:
                break;
            default:
                break;
        }
    }

    // 
    // BANNER
    // 

    public static bool AdsBanner_SetSwitchTime( int value )
    {
        // Gives the same switch time to both banner networks and always returns true.
        Service<ServiceStartApp>.Instance.SetSwitchTime( value );

        Service<ServiceAdMob>.Instance.SetSwitchTime( value );

        return true;
    }


    // 
    // BANNER CREATE
    // 

    public static bool AdsBanner_Create_StartApp()
    {
        // The create and destroy wrappers return true whatever the service does, so their result
        // carries no status.
        Service<ServiceStartApp>.Instance.BannerCreate();
        return true;
    }
    public static bool AdsBanner_Create_AdMob()
    {
        Service<ServiceAdMob>.Instance.BannerCreate();
        return true;
    }

    // 
    // BANNER DESTROY
    // 

    public static bool AdsBanner_Destroy_StartApp()
    {
        Service<ServiceStartApp>.Instance.BannerDestroy();
        return true;
    }
    public static bool AdsBanner_Destroy_AdMob()
    {
        Service<ServiceAdMob>.Instance.BannerDestroy();
        return true;
    }

    // 
    // BANNER STATUS
    // 

    public static bool AdsBanner_IsDisplay()
    {
        // Reports true when either network shows a banner; AdMob is only asked when StartApp
        // reports none.
        if( AdsBanner_IsDisplay_StartApp() ||
            AdsBanner_IsDisplay_AdMob() ) 
        { return true; }

        return false;
    }
    public static bool AdsBanner_IsDisplay_StartApp()
    {
        if( Service<ServiceStartApp>.Instance.BannerIsDisplay() ) { return true; }

        return false;
    }
    public static bool AdsBanner_IsDisplay_AdMob()
    {
        if( Service<ServiceAdMob>.Instance.BannerIsDisplay() ) { return true; }

        return false;
    }
    public static bool AdsBanner_IsLoaded_AdMob()
    {
        if( Service<ServiceAdMob>.Instance.BannerIsLoaded() ) { return true; }

        return false;
    }
    public static bool AdsBanner_IsLoaded_StartApp()
    {
        if( Service<ServiceStartApp>.Instance.BannerIsLoaded() ) { return true; }

        return false;
    }


    public static bool AdsBanner_IsAlive_AdMob()
    {
        if( Service<ServiceAdMob>.Instance.BannerIsAlive() ) { return true; }

        return false;
    }
    public static bool AdsBanner_IsAlive_StartApp()
    {
        if( Service<ServiceStartApp>.Instance.BannerIsAlive() ) { return true; }

        return false;
    }

    // 
    // BANNER VISIBILITY
    // 
    public static void AdsBanner_Show()
    {
        // Show and Hide act on both networks in turn. StartApp's BannerShow is passed true, while
        // AdMob's takes no argument.
        AdsBanner_Show_StartApp();
        AdsBanner_Show_AdMob();
    }

    public static void AdsBanner_Show_StartApp()
    {
        Service<ServiceStartApp>.Instance.BannerShow( true );

    }

    public static void AdsBanner_Show_AdMob()
    {
        Service<ServiceAdMob>.Instance.BannerShow();
    }



    public static void AdsBanner_Hide()
    {
        AdsBanner_Hide_StartApp();
        AdsBanner_Hide_AdMob();

        return;
    }

    public static void AdsBanner_Hide_StartApp()
    {
        Service<ServiceStartApp>.Instance.BannerHide();

    }

    public static void AdsBanner_Hide_AdMob()
    {
        Service<ServiceAdMob>.Instance.BannerHide();

    }



    // 
    // GAME CENTER
    // 
    public static bool GameCenter_Authenticate()
    {
        Service<ServiceGameCenter>.Instance.Authenticate();
        return true;
    }
    public static bool GameCenter_IsReady()
    {
        return Service<ServiceGameCenter>.Instance.IsReady();
    }
    public static bool GameCenter_LeaderboardShow()
    {
        // When not yet signed in, this only starts authentication and returns true without showing
        // anything, so the game must call again later. The true result does not tell the two cases
        // apart.
        if( GameCenter_IsReady() == false ) { GameCenter_Authenticate(); return true; }

        Service<ServiceGameCenter>.Instance.BoardShow();
        return true;
    }
    public static bool GameCenter_AchievementShow()
    {
        if( GameCenter_IsReady() == false ) { GameCenter_Authenticate(); return true; }

        Service<ServiceGameCenter>.Instance.AchvmShow();
        return true;
    }
    /// <summary>
    /// The enum value's name is the leaderboard id sent to the service, so enum names must match
    /// the ids the service knows.
    /// </summary>
    public static bool GameCenter_LeaderboardSet( KEY.GameCenter_Leaderboard_Itens _id, long hiScore )
    {
        Service<ServiceGameCenter>.Instance.BoardSet( _id.ToString(), hiScore );
        return true;
    }
    public static long GameCenter_LeaderboardGet( KEY.GameCenter_Leaderboard_Itens _id, bool get_from_remote = false )
    {
        return Service<ServiceGameCenter>.Instance.BoardGet( _id.ToString(), get_from_remote );
    }
    /// <summary>
    /// This overload takes a raw id string. The default hiScore of -1 is passed through as is.
    /// </summary>
    public static void GameCenter_AchievementSet( string _id, float hiScore = -1 )
    {
        Service<ServiceGameCenter>.Instance.AchvmSet( _id, hiScore );
    }
    public static void GameCenter_AchievementSet( KEY.GameCenter_Achievements_Itens _id, float hiScore = -1 )
    {
        Service<ServiceGameCenter>.Instance.AchvmSet( _id.ToString(), hiScore );
    }
    public static float GameCenter_AchievementGet( KEY.GameCenter_Achievements_Itens _id, bool get_from_remote = false )
    {
        return Service<ServiceGameCenter>.Instance.AchvmGet( _id.ToString(), get_from_remote );
    }
    /// <summary>
    /// For every leaderboard and every achievement enum value, the stored value is read locally
    /// (get_from_remote false) and written back. For example, with 500 stored for Leader, the call
    /// is BoardSet("Leader", 500).
    /// </summary>
    public static void GameCenter_Update()
    {
        foreach( KEY.GameCenter_Leaderboard_Itens item_type in Enum.GetValues( typeof( KEY.GameCenter_Leaderboard_Itens ) ) )
        { 
            string item_string = item_type.ToString();
            // GET HIGHEST SCORE
            // SET RELOAD FROM SERVER !!!!
            Service<ServiceGameCenter>.Instance.BoardSet( item_string, Service<ServiceGameCenter>.Instance.BoardGet( item_string, false ) );
        }
        foreach( KEY.GameCenter_Achievements_Itens item_type in Enum.GetValues( typeof( KEY.GameCenter_Achievements_Itens ) ) )
        { 
            string item_string = item_type.ToString();
            // GET HIGHEST SCORE
            // SET RELOAD FROM SERVER !!!!
            Service<ServiceGameCenter>.Instance.AchvmSet( item_string, Service<ServiceGameCenter>.Instance.AchvmGet( item_string, false ) );
        }
    }



    // 
    // PushNotification GENERIC
    // 
    public static bool PushNotification_IsReady()
    {
        return Service<ServicePush>.Instance.IsReady();
    }
    public static bool PushNotification_Register()
    {
        Service<ServicePush>.Instance.Register();
        return true;
    }
    public static bool PushNotification_LocalPopUpMsgShow( string title, string text )
    {
        Service<ServicePush>.Instance.LocalPopUpMsgShow( title, text );
        return true;
    }
    /// <summary>
    /// Returns whatever int the push service gives for the delayed message.
    /// </summary>
    public static int PushNotification_LocalMsgShow( string title, string text, int wait_secondss )
    {
        return Service<ServicePush>.Instance.LocalMsgDelayedShow( title, text, wait_secondss );
    }
    public static bool PushNotification_LocalMsgDelayedCancelAll()
    {
        // Cancel all messages on pending list
        Service<ServicePush>.Instance.LocalMsgDelayedCancel( -1 );
        return true;
    }
    public static bool PushNotification_ClearAllMsgAndBadge()
    {
        // CLEAR ALL CURRENT MSGS
        Service<ServicePush>.Instance.ClearAllMsgAndBadge();
        return true;
    }
    /// <summary>
    /// The wait is passed as a string of days, with a default of "1".
    /// </summary>
    public static bool PushNotification_SetAutoServerEchoMsg( string title, string text, string wait_days = "1" )
    {
        Service<ServicePush>.Instance.SetAutoServerEchoMsg( title, text, wait_days );
        return true;
    }
    public static string PushNotification_GetKey()
    {
        return Service<ServicePush>.Instance.PushId;
    }
    /// <summary>
    /// Push ids from the platform are handed to the Ajax service.
    /// </summary>
    public static void PushNotification_PushIdReceived( string Push_ID )
    {
        // RECEIVE A PUSH NOTIFICATION ID FROM THE PUSH SERVICES !!!!!!
        Service<ServiceAjax>.Instance.PushIdReceived( Push_ID );
    }

    //
    // IN APP
    // 
    static Dictionary<KEY.InAPP_ITEM, CTE.STORE_DETAILS> InAPP_ITEMInfo = new Dictionary<KEY.InAPP_ITEM, CTE.STORE_DETAILS>();
    /// <summary>
    /// Returns the cached details, or default(CTE.STORE_DETAILS) when the item is missing. The item
    /// is missing before INFO_RECEIVED has filled the cache; for a reference type the default is
    /// null.
    /// </summary>
    public static CTE.STORE_DETAILS InAPP_ItemGetInfo( KEY.InAPP_ITEM item )
    {
        if( InAPP_ITEMInfo.ContainsKey( item ) == true )
        {
            // RETURN 
            return InAPP_ITEMInfo[item];
        }

        return default(CTE.STORE_DETAILS);
    }

    public static bool InApp_Init()
    {
        // Registers myCallBack_InApp, so purchase and store-info results come back through the
        // relay below.
        Service<ServiceInApp>.Instance.Init( myCallBack_InApp );

        return true;
    }

    public static bool InApp_IsProcessing()
    {
        return Service<ServiceInApp>.Instance.IsProcessing();
    }
    public static bool InApp_IsReady()
    {
        return Service<ServiceInApp>.Instance.IsReady();
    }
    public static bool InApp_Purchase( KEY.InAPP_ITEM _id )
    {
        // The enum name is sent as the product id. myCallBack_InApp maps ids back by the same
        // names, so store ids must equal these names.
        Service<ServiceInApp>.Instance.Purchase( _id.ToString() );
        return true;
    }
    public static bool InApp_Redeem()
    {
        Service<ServiceInApp>.Instance.Redeem();
        return true;
    }

    public static void InApp_ApplePurchaseReply( string product_id, CTE.InAPP_CODE sts )
    {
        Service<ServiceInApp>.Instance.ApplePurchaseReply( product_id, sts );
    }

    

    // 
    // GAME CALLBACK !!!
    // 

    public delegate void MyCallBack_InApp( CTE.InAPP_CODE code, string id = "" );
    /// <summary>
    /// Finds the enum value whose name equals id, using an exact, case-sensitive comparison. For
    /// example, "sb_coins_tier3" becomes sb_coins_tier3. An empty or unknown id stays none. Codes
    /// not handled in the switch are not relayed.
    /// </summary>
    static void myCallBack_InApp( CTE.InAPP_CODE code, string id = "" )
    {
        KEY.InAPP_ITEM item_type = KEY.InAPP_ITEM.none;
        foreach( KEY.InAPP_ITEM item_type2 in Enum.GetValues( typeof( KEY.InAPP_ITEM ) ) )
        { 
            string item_string = item_type2.ToString();
            if( id == item_string )
            {
                item_type = item_type2;
            }
        }


        // 
        // RELAY MESSAGE TO GAME !!!!!!!!!!!!!
        // 

        switch( code )
        {

            case CTE.InAPP_CODE.INFO_RECEIVED:

                Debug.Log( "* * * (INTRASERVICE) 'InApp' CALLBACK RECEIVED relaying INFO_RECEIVED" );

                // 
                // GET ALL INFO and PUT IN A SERVICE OBJECT !!!!!
                // 
                foreach( KEY.InAPP_ITEM item_type2 in Enum.GetValues( typeof( KEY.InAPP_ITEM ) ) )
                { 
                    string item_string = item_type2.ToString();
                    // GET THE ITEM DETAILS
                    CTE.STORE_DETAILS item_sctructure = Service<ServiceInApp>.Instance.GetItemInfo( item_string );
                    // PUT IN THE DICTIONARY
                    InAPP_ITEMInfo[item_type2] = item_sctructure;
                    Debug.Log( "* * * (INTRASERVICE) 'InApp' Getting Item Info (" + item_string + "): " + InAPP_ITEMInfo[item_type2].descr );
                }

                // RELAY !!!
                if( DelegatePurchase != null ) { DelegatePurchase( code, KEY.InAPP_ITEM.none ); }

                break;

            case CTE.InAPP_CODE.PURCHASE_OK:

                Debug.Log( "* * * (INTRASERVICE) 'InApp' CALLBACK RECEIVED relaying PURCHASE_OK" );

                // The total purchase count is raised first. The tier counters are then raised only
                // for the three coin items; none or any other item adds only to Int_Buy.
                INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_Buy, 1 );

                switch( item_type )
                {
                    case KEY.InAPP_ITEM.sb_coins_tier1: 
                        {
                            INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_BuyCashTier1, 1 );
                        }
                        break;
                    case KEY.InAPP_ITEM.sb_coins_tier3:
                        {
                            INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_BuyCashTier3, 1 );
                        }
                        break;
                    case KEY.InAPP_ITEM.sb_coins_tier6:
                        {
                            INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_BuyCashTier6, 1 );
                        }
                        break;
                }

                // RELAY !!!
                if( DelegatePurchase != null ) { DelegatePurchase( code, item_type ); }

                break;

            case CTE.InAPP_CODE.PURCHASE_ERROR:

                Debug.Log( "* * * (INTRASERVICE) 'InApp' CALLBACK RECEIVED relaying PURCHASE_ERROR" );

                // Failures are counted once and relayed with no item, even when the id matched
                // one.
                INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_BuyERROR, 1 );

                // RELAY !!!
                if( DelegatePurchase != null ) { DelegatePurchase( code, KEY.InAPP_ITEM.none ); }

                break;

        }


    }



    // 
    // AJAX
    //
    public static bool Ajax_Init()
    {
        // Starts the Ajax service with the app name and version from KEY, and returns its result.
        return Service<ServiceAjax>.Instance.Init( KEY.appName, KEY.appVersion );
    }

    public static bool Ajax_IsReady()
    {
        if( Service<ServiceAjax>.Instance.IsReady() == true )
        {
            return true;
        }
        return false;
    }


    public static Dictionary<string, CTE.APP_INFO_STRUCT> GetAppPromoInfo()
    {
        // Returns ServiceAjax's static dictionary itself, not a copy, so changes made by either
        // side are visible to both.
        return ServiceAjax.app_info;
    }

    public static void Ajax_NewPlay()
    {
        // Counts the play and then calls ForceReport. Ajax_TestReport makes the same ForceReport
        // call without counting.
        INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_Play, 1 );
        Service<ServiceAjax>.Instance.ForceReport();
    }

    public static void Ajax_TestReport()
    {
        Service<ServiceAjax>.Instance.ForceReport();
    }

    public static void Ajax_GoToPromoLink( string promoLink )
    {
        // The promo path counts, opens the link and forces a report. The rate path below counts
        // and opens its site but makes no report.
        INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_Promo, 1 );
        Service<ServiceAjax>.Instance.InterPromoSite( promoLink );
        Service<ServiceAjax>.Instance.ForceReport();
    }

    public static void Ajax_GoToRateLink( )
    {
        INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_Rate, 1 );
        Service<ServiceAjax>.Instance.InterRateSite();
    }

    public static string Ajax_GetPromoLink()
    {
        // Reads PlayerPrefs directly and gives string.Empty when the key has never been set.
        if( PlayerPrefs.HasKey( "AjaxWeb_PromoLink" ) )
        {
            return PlayerPrefs.GetString( "AjaxWeb_PromoLink" );
        }
        return string.Empty;
    }

    public static void Ajax_CallBAck_StoreWasUpdated()
    {
        // Store updates reach the game through the purchase delegate as CB_STORE_REDEEM, with no
        // item.
        if( DelegatePurchase != null ) { DelegatePurchase( CTE.InAPP_CODE.CB_STORE_REDEEM, KEY.InAPP_ITEM.none ); }
    }

    public static void Ajax_SendAppleRecpCheck( string product_id, string receipt_signature, string json = "" )
    {
        Service<ServiceAjax>.Instance.SendApplerecpCheck( product_id, receipt_signature, json );
    }

    public static void Ajax_StoreRedeem()
    {
        Service<ServiceAjax>.Instance.StoreRedeem();
    }

    // 
    // 
    // ANALYTIC> UnityAnalytic BEGIN !!!!!!!
    // 
    // 

    // 
    // ANALYTIC> TRIGGER
    // 

    public static void Analytics_TriggerValueAdd( ANA.PPref ppref )
    {
        // The analytics wrappers forward straight to ServiceUnityAnalytics. The TriggerValueSet
        // overloads are chosen by the value's type: string, bool or int.
        Service<ServiceUnityAnalytics>.Instance.TriggerValueAdd( ppref );
    }

    public static void Analytics_TriggerValueSet( ANA.PPref ppref, string value ) 
    {
        Service<ServiceUnityAnalytics>.Instance.TriggerValueSet( ppref, value );
    }

    public static void Analytics_TriggerValueSet( ANA.PPref ppref, bool value ) 
    {
        Service<ServiceUnityAnalytics>.Instance.TriggerValueSet( ppref, value );
    }

    public static void Analytics_TriggerValueSet( ANA.PPref ppref, int value ) 
    {
        Service<ServiceUnityAnalytics>.Instance.TriggerValueSet( ppref, value );
    }

    public static string Analytics_TriggerValueGetStr( ANA.PPref ppref ) 
    {
        return Service<ServiceUnityAnalytics>.Instance.TriggerValueGetStr( ppref );
    }

    public static bool Analytics_TriggerValueGetBool( ANA.PPref ppref ) 
    {
        return Service<ServiceUnityAnalytics>.Instance.TriggerValueGetBool( ppref );
    }

    public static int Analytics_TriggerValueGetInt( ANA.PPref ppref ) 
    {
        return Service<ServiceUnityAnalytics>.Instance.TriggerValueGetInt( ppref );
    }

    public static void Analytics_TriggerSendPool()
    {
        Service<ServiceUnityAnalytics>.Instance.TriggerSendPool();
    }

    public static void Analytics_TriggerSendAll()
    {
        Service<ServiceUnityAnalytics>.Instance.TriggerSendAll();
    }

    public static void Analytics_TriggerPool( ANA.PPref ppref )
    {
        Service<ServiceUnityAnalytics>.Instance.TriggerPool( ppref );
    }






    // 
    // ANALYTIC> DEBUG_ONLY
    // 

    public static bool Analytics_DEBUG_ONLY_SendUserInfo()
    {
        // The DEBUG_ONLY wrappers forward to the matching service calls and always return true.
        Service<ServiceUnityAnalytics>.Instance.SendUserInfo_DEBUG_ONLY();
        return true;
    }

    public static bool Analytics_DEBUG_ONLY_SendCustomData()
    {
        Service<ServiceUnityAnalytics>.Instance.SendCustomData_DEBUG_ONLY();
        return true;
    }

    public static bool Analytics_DEBUG_ONLY_ValidatePurchase()
    {
        Service<ServiceUnityAnalytics>.Instance.ValidatePurchase_DEBUG_ONLY();
        return true;
    }






    // 
    // SHARE
    // 
    public static bool Share_Int( )
    {
        // Returns true without doing any work.
        return true;
    }

    public static bool Share_Image()
    {
        // ReadPixels copies from the render target that is currently active, so the capture
        // waits for the end of the frame, when the screen is finished.
        Service<ServiceShare>.Instance.StartCoroutine( Capture() );

        return true;

        // A local iterator is used because INTRASERVICE's methods are static and have no instance
        // of their own to run a coroutine. The ServiceShare object runs it, so the capture lives
        // and dies with that object. Share_Image returns true before the capture has happened.
        IEnumerator Capture()
        {
            yield return new WaitForEndOfFrame();
            //
            // Capture the screen into a texture
            //
            Texture2D img = new Texture2D( Screen.width, Screen.height );
            // The rectangle covers the full screen and is written at the texture's origin. Both
            // have the size of Screen, so the whole frame is copied.
            img.ReadPixels( new Rect(0, 0, Screen.width, Screen.height), 0, 0 );
            Service<ServiceShare>.Instance.ShareScreenshot( img );
        }
    }



    //  
    // EVERY PLAY
    //
    public static bool Everyplay_IsReady()
    {
        return Service<ServiceEveryplay>.Instance.IsReady(); 
    }

    public static bool Everyplay_IsRecordingReady()
    {
        return Service<ServiceEveryplay>.Instance.IsRecordingReady();
    }

    public static bool Everyplay_Start()
    {
        Debug.Log( "* * * (INTRASERVICE) 'Everyplay' START Record ..." );
        // The recording is counted before RecStart is called, whatever the service then does.
        INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_EveryplayRec, 1 );
        Service<ServiceEveryplay>.Instance.RecStart();
        return true;
    }
    public static bool Everyplay_Stop()
    {
        Debug.Log( "* * * (INTRASERVICE) 'Everyplay' STOP Record" );
        Service<ServiceEveryplay>.Instance.RecStop();
        return true;
    }
    public static bool Everyplay_Pause()
    {
        Service<ServiceEveryplay>.Instance.RecPause();
        return true;
    }
    public static bool Everyplay_Resume()
    {
        Service<ServiceEveryplay>.Instance.RecResume();
        return true;
    }
    public static bool Everyplay_Playback()
    {
        Service<ServiceEveryplay>.Instance.Playback();
        return true;
    }
    public static bool Everyplay_Share()
    {
        // Each share request is counted before it is handed to Everyplay.
        INTRASERVICE.Ajax_PPrefIntAdd( CTE.PPref.Int_EveryplayShare, 1 );
        Service<ServiceEveryplay>.Instance.Share();
        return true;
    }
    public static bool Everyplay_SetMetadata( string key, System.Object value )
    {
        Service<ServiceEveryplay>.Instance.SetMetadata( key, value );
        // The value is boxed as object and logged through string.Format after it has been handed
        // to the service.
        Debug.Log( string.Format("* * * (INTRASERVICE) 'Everyplay' Set metadata {0}: {1}", key, value) );

        return true;
    }
    public static bool Everyplay_IsRecording()
    {
        return Service<ServiceEveryplay>.Instance.IsRecording();
    }
    public static bool Everyplay_IsPaused()
    {
        return Service<ServiceEveryplay>.Instance.IsPaused();
    }








    //
    // 
    //
    // CASH SERVICE
    // 
    // 

    // 
    // APP 
    // 

    public static int Cash_GetAppAmount()
    {
        return Service<ServiceCash>.Instance.GetAppAmount();
    }
    public static void Cash_SetAppAmount( int value )
    {
        Service<ServiceCash>.Instance.SetAppAmount( value );
    }

    // 
    // SERVER SIDE COMPARE !!!
    // 

    public static void Cash_CompareItemWithServer( string rx_value )
    {
        // The raw string received is passed on unparsed; ServiceCash does the comparison.
        Service<ServiceCash>.Instance.CompareCashWithServer( rx_value );
    }


    //
    // 
    //
    // OWNED SERVICE
    // 
    // 

    // 
    // GENERIC 
    // 
    public static int Owned_StoreList( OWN.TYPE type, int position, int value = -1 )
    {
        // The overloads pick ServiceOwned.StoreList by the type of the first argument. The value
        // defaults to -1 and is passed on unchanged.
        return Service<ServiceOwned>.Instance.StoreList( type, position, value );
    }

    public static int Owned_StoreList( OWN.INVENTORY sub, int value = -1 )
    {
        return Service<ServiceOwned>.Instance.StoreList( sub, value );
    }

    public static int Owned_StoreList( OWN.ATTRIBUTE sub, int value = -1 )
    {
        return Service<ServiceOwned>.Instance.StoreList( sub, value );
    }

    public static int Owned_StoreList( OWN.LEVEL sub, int value = -1 )
    {
        return Service<ServiceOwned>.Instance.StoreList( sub, value );
    }

    public static int Owned_StoreList( OWN.SKIN sub, int value = -1 )
    {
        return Service<ServiceOwned>.Instance.StoreList( sub, value );
    }



    // 
    // GENERIC SERVER SIDE COMPARE !!!
    // 
    public static void Owned_CompareItemWithServer( CTE.OWN_TYPE type, string rx_value  )
    {
        Service<ServiceOwned>.Instance.CompareItemWithServer( type, rx_value );
    }

    // 
    // AJAX foe AREP COMPATIBILITY
    // 
    public static int Ajax_PPrefIntAdd( CTE.PPref ppref, int value )
    {
        // Every counter increment in this class goes through here. It returns the service's int
        // result.
        return Service<ServiceAjax>.Instance.PPrefIntAdd( ppref, value );
    }
    public static int Ajax_PPrefIntGet( CTE.PPref ppref )
    {
        return Service<ServiceAjax>.Instance.PPrefIntGet( ppref );
    }
}
