using UnityEngine;

public class ServicePush : Service<ServicePush>
{
    public string PushId { get; private set; }

    //============================= 
    // PUBLIC
    public void Register()
    {
        PushService.Register( OnRegistered );
        Debug.Log( "* * * (Push) Register ..." );
    }

    public bool IsReady()
    {
        return !string.IsNullOrEmpty( PushId );
    }

    public void LocalPopUpMsgShow( string title, string text )
    {
        PushService.Show( title, text );
    }

    public int LocalMsgDelayedShow( string title, string text, int wait_seconds )
    {
        return PushService.Schedule( title, text, wait_seconds );
    }

    // -1 cancels every pending message
    public void LocalMsgDelayedCancel( int id )
    {
        if ( id == -1 ) { PushService.CancelAll(); }
        else { PushService.Cancel( id ); }
    }

    public void ClearAllMsgAndBadge()
    {
        PushService.ClearAll();
        Debug.Log( "* * * (Push) Clear all messages" );
    }

    // Kept where the next Ajax report carries it to the server, which echoes it back as a push
    public void SetAutoServerEchoMsg( string title, string text, string wait_days )
    {
        int inx = PlayerPrefs.GetInt( CTE.PPref.Int_MsgInx.ToString() ) + 1;
        PlayerPrefs.SetInt( CTE.PPref.Int_MsgInx.ToString(), inx );
        PlayerPrefs.SetString( CTE.PPref.Str_PushMsgType.ToString(), title );
        PlayerPrefs.SetString( CTE.PPref.Str_PushMsgText.ToString(), text );
        PlayerPrefs.SetString( CTE.PPref.Str_PushMsgWait.ToString(), wait_days );
        Debug.Log( "* * * (Push) Echo message " + inx + ": " + title + " / " + text + " in " + wait_days + " days" );
    }

    //============================= 
    // EVENTS
    void OnRegistered( string id )
    {
        PushId = id;
        Debug.Log( "> > > (Push) Registered: " + id );
        INTRASERVICE.PushNotification_PushIdReceived( id );
    }
}
