using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Client of the game's own web server at KEY.ajaxURL: forms posted through WebService, plain text
/// replies with one key=value a line.
/// </summary>
public class ServiceAjax : Service<ServiceAjax>
{
    public enum PPrefLocal { Config_LAST_PRIORITY_LIST_RECEIVED_VIDEO }

    const string PPrefix = "AjaxWeb_";
    const string AppPrefix = "App.";

    public static Dictionary<string, CTE.APP_INFO_STRUCT> app_info = new Dictionary<string, CTE.APP_INFO_STRUCT>();

    bool isReady = false;

    //============================= 
    // PUBLIC
    public bool Init( string appName, string version )
    {
        WWWForm form = NewForm();
        form.AddField( "AppName", appName );
        form.AddField( "Version", version );
        Post( "init", OnInit, form );
        Debug.Log( "* * * (Ajax) Init ..." );
        return true;
    }

    public bool IsReady()
    {
        return isReady;
    }

    public string PPrefLocalStrGet( PPrefLocal ppref )
    {
        return PlayerPrefs.GetString( PPrefix + ppref );
    }

    public int PPrefIntAdd( CTE.PPref ppref, int value )
    {
        int total = PPrefIntGet( ppref ) + value;
        PlayerPrefs.SetInt( ppref.ToString(), total );
        return total;
    }

    public int PPrefIntGet( CTE.PPref ppref )
    {
        return PlayerPrefs.GetInt( ppref.ToString() );
    }

    // Posts every CTE.PPref value kept on this device
    public void ForceReport()
    {
        WWWForm form = NewForm();
        foreach ( CTE.PPref ppref in Enum.GetValues( typeof( CTE.PPref ) ) )
        {
            string key = ppref.ToString();
            if ( !PlayerPrefs.HasKey( key ) ) { continue; }
            if ( key.StartsWith( "Int_" ) ) { form.AddField( key, PlayerPrefs.GetInt( key ) ); }
            else { form.AddField( key, PlayerPrefs.GetString( key ) ); }
        }
        Post( "report", null, form );
        Debug.Log( "* * * (Ajax) Report ..." );
    }

    public void InterPromoSite( string link )
    {
        Application.OpenURL( link );
    }

    public void InterRateSite()
    {
        Application.OpenURL( PlayerPrefs.GetString( PPrefix + "RateLink" ) );
    }

    public void PushIdReceived( string push_id )
    {
        PlayerPrefs.SetString( CTE.PPref.Str_PushID.ToString(), push_id );
        ForceReport();
    }

    public void SendApplerecpCheck( string product_id, string receipt_signature, string json )
    {
        WWWForm form = NewForm();
        form.AddField( "Product", product_id );
        form.AddField( "Signature", receipt_signature );
        form.AddField( "Json", json );
        Post( "receipt", ( www, f ) => OnReceipt( product_id, www ), form );
    }

    public void StoreRedeem()
    {
        Post( "redeem", OnRedeem, NewForm() );
        Debug.Log( "* * * (Ajax) Store Redeem ..." );
    }

    //============================= 
    // REPLIES
    void OnInit( WWW www, WWWForm form )
    {
        if ( www == null ) { Debug.LogError( "# # # (Ajax) Init: NO ANSWER" ); return; }

        foreach ( KeyValuePair<string, string> pair in Parse( www.text ) )
        {
            if ( pair.Key.StartsWith( AppPrefix ) )
            {
                string[] info = pair.Value.Split( '|' );
                CTE.APP_INFO_STRUCT app = new CTE.APP_INFO_STRUCT();
                app.descr = info[0];
                app.url_site = info.Length > 1 ? info[1] : string.Empty;
                app.url_icon = info.Length > 2 ? info[2] : string.Empty;
                app_info[pair.Key.Substring( AppPrefix.Length )] = app;
            }
            else
            {
                PlayerPrefs.SetString( PPrefix + pair.Key, pair.Value );
            }
        }
        isReady = true;
        Debug.Log( "> > > (Ajax) Init OK, promo apps: " + app_info.Count );
    }

    void OnReceipt( string product_id, WWW www )
    {
        if ( www == null ) { Debug.LogError( "# # # (Ajax) Receipt check: NO ANSWER" ); return; }

        CTE.InAPP_CODE code = CTE.InAPP_CODE.PURCHASE_ERROR;
        string value;
        if ( Parse( www.text ).TryGetValue( "Code", out value ) ) { Enum.TryParse( value, out code ); }
        Debug.Log( "> > > (Ajax) Receipt check " + product_id + ": " + code );
        INTRASERVICE.InApp_ApplePurchaseReply( product_id, code );
    }

    void OnRedeem( WWW www, WWWForm form )
    {
        if ( www == null ) { Debug.LogError( "# # # (Ajax) Store Redeem: NO ANSWER" ); return; }

        Dictionary<string, string> reply = Parse( www.text );
        string value;
        if ( reply.TryGetValue( CTE.PPref.Int_Cash.ToString(), out value ) ) { INTRASERVICE.Cash_CompareItemWithServer( value ); }

        foreach ( CTE.OWN_TYPE type in Enum.GetValues( typeof( CTE.OWN_TYPE ) ) )
        {
            string name = type.ToString();
            string key = "Str_Owned" + name.Substring( 0, 1 ) + name.Substring( 1 ).ToLower();
            if ( reply.TryGetValue( key, out value ) ) { INTRASERVICE.Owned_CompareItemWithServer( type, value ); }
        }
        INTRASERVICE.Ajax_CallBAck_StoreWasUpdated();
    }

    //============================= 
    // PRIVATE
    WWWForm NewForm()
    {
        WWWForm form = new WWWForm();
        form.AddField( "DeviceID", SystemInfo.deviceUniqueIdentifier );
        return form;
    }

    void Post( string path, Action<WWW, WWWForm> parser, WWWForm form )
    {
        Service<WebService>.Instance.Post( KEY.ajaxURL + path, parser, form );
    }

    static Dictionary<string, string> Parse( string text )
    {
        Dictionary<string, string> reply = new Dictionary<string, string>();
        foreach ( string line in text.Split( '\n' ) )
        {
            int eq = line.IndexOf( '=' );
            if ( eq > 0 ) { reply[line.Substring( 0, eq ).Trim()] = line.Substring( eq + 1 ).Trim(); }
        }
        return reply;
    }
}
