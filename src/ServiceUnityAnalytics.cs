using UnityEngine;
using System;
using System.Collections.Generic;

public class ServiceUnityAnalytics : Service<ServiceUnityAnalytics>
{
    static string PPrefix = "ServiceUnityAnalytics_";

    readonly List<ANA.PPref> pool = new List<ANA.PPref>();

    //============================= 
    // TRIGGER VALUES
    public void TriggerValueAdd( ANA.PPref ppref )
    {
        TriggerValueSet( ppref, TriggerValueGetInt( ppref ) + 1 );
    }

    public void TriggerValueSet( ANA.PPref ppref, string value )
    {
        PlayerPrefs.SetString( PPrefix + ppref, value );
    }

    public void TriggerValueSet( ANA.PPref ppref, bool value )
    {
        PlayerPrefs.SetInt( PPrefix + ppref, value ? 1 : 0 );
    }

    public void TriggerValueSet( ANA.PPref ppref, int value )
    {
        PlayerPrefs.SetInt( PPrefix + ppref, value );
    }

    public string TriggerValueGetStr( ANA.PPref ppref )
    {
        return PlayerPrefs.GetString( PPrefix + ppref );
    }

    public bool TriggerValueGetBool( ANA.PPref ppref )
    {
        return PlayerPrefs.GetInt( PPrefix + ppref ) != 0;
    }

    public int TriggerValueGetInt( ANA.PPref ppref )
    {
        return PlayerPrefs.GetInt( PPrefix + ppref );
    }

    //============================= 
    // SEND
    public void TriggerPool( ANA.PPref ppref )
    {
        if ( !pool.Contains( ppref ) ) { pool.Add( ppref ); }
    }

    public void TriggerSendPool()
    {
        Send( "TriggerPool", pool );
        pool.Clear();
    }

    public void TriggerSendAll()
    {
        List<ANA.PPref> all = new List<ANA.PPref>();
        foreach ( ANA.PPref ppref in Enum.GetValues( typeof( ANA.PPref ) ) )
        {
            if ( PlayerPrefs.HasKey( PPrefix + ppref ) ) { all.Add( ppref ); }
        }
        Send( "TriggerAll", all );
    }

    void Send( string name, List<ANA.PPref> list )
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        foreach ( ANA.PPref ppref in list )
        {
            string text = PlayerPrefs.GetString( PPrefix + ppref, null );
            data[ppref.ToString()] = text != null ? (object)text : TriggerValueGetInt( ppref );
        }
        AnalyticsService.Send( name, data );
        Debug.Log( "* * * (Analytics) Sent '" + name + "' with " + data.Count + " values" );
    }

    //============================= 
    // DEBUG ONLY
    public void SendUserInfo_DEBUG_ONLY()
    {
        AnalyticsService.Send( "UserInfo", new Dictionary<string, object> { { "DeviceID", SystemInfo.deviceUniqueIdentifier }, { "Model", SystemInfo.deviceModel } } );
    }

    public void SendCustomData_DEBUG_ONLY()
    {
        AnalyticsService.Send( "CustomData", new Dictionary<string, object> { { "App", KEY.appName }, { "Version", KEY.appVersion } } );
    }

    public void ValidatePurchase_DEBUG_ONLY()
    {
        AnalyticsService.Send( "Purchase", new Dictionary<string, object> { { "Product", KEY.InAPP_ITEM.sb_coins_tier1.ToString() }, { "Amount", 0.99 }, { "Currency", "USD" } } );
    }
}
