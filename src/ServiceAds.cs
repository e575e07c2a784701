using UnityEngine;

/// <summary>
/// What the ad network wrappers share: one network's banner and videos, reported to INTRASERVICE's
/// callback as that network.
/// </summary>
public abstract class ServiceAds<T> : Service<T> where T : MonoBehaviour
{
    public enum BannerPosition { TOP, BOTTOM }

    INTRASERVICE.MyCallBack_Advertise callback;

    int     videos          = 0;
    bool    bannerAlive     = false;
    bool    bannerLoaded    = false;
    bool    bannerDisplay   = false;
    int     switchTime      = 0;
    float   switchTimer     = 0;

    protected abstract AdNetwork Network { get; }
    protected abstract CTE.ADVERTISE_SERVICE ServiceCode { get; }
    protected virtual bool HasVideos { get { return true; } }

    //============================= 
    // INIT
    public void Init( INTRASERVICE.MyCallBack_Advertise _callback )
    {
        callback = _callback;
        if ( HasVideos ) { VideoLoad(); }
        Debug.Log( "* * * (" + typeof(T).Name + ") Init ..." );
    }

    public void Init( INTRASERVICE.MyCallBack_Advertise _callback, BannerPosition position )
    {
        Init( _callback );
        Debug.Log( "* * * (" + typeof(T).Name + ") Banner position: " + position );
    }

    //============================= 
    // VIDEO
    public bool IsVideoReady()
    {
        return videos > 0;
    }

    public int QtyVideos()
    {
        return videos;
    }

    public void Play()
    {
        if ( videos <= 0 ) { Debug.LogError( "# # # (" + typeof(T).Name + ") Play: NO VIDEO READY" ); return; }

        videos--;
        Network.ShowVideo( OnVideoClosed );
        Debug.Log( "* * * (" + typeof(T).Name + ") Play Video ..." );
    }

    void VideoLoad()
    {
        Network.RequestVideo( () => videos++ );
    }

    void OnVideoClosed( bool finished )
    {
        callback( finished ? CTE.ADVERTISE_CODE.VIDEO_REWARD_OK : CTE.ADVERTISE_CODE.VIDEO_REWARD_ABORT, ServiceCode );
        VideoLoad();
    }

    //============================= 
    // BANNER
    public void BannerCreate()
    {
        if ( bannerAlive ) { return; }

        bannerAlive = true;
        Network.RequestBanner( OnBannerLoaded );
        Debug.Log( "* * * (" + typeof(T).Name + ") Banner Create ..." );
    }

    public void BannerDestroy()
    {
        if ( BannerIsDisplay() ) { Network.ShowBanner( false ); }
        bannerAlive = bannerLoaded = bannerDisplay = false;
        Debug.Log( "* * * (" + typeof(T).Name + ") Banner Destroy" );
    }

    public void BannerShow( bool show = true )
    {
        if ( !bannerAlive || ( show && BannerIsDisplay() ) ) { return; }

        bannerDisplay = show;
        if ( bannerLoaded ) { OnBannerLoaded(); }
    }

    public void BannerHide()
    {
        bannerDisplay = false;
        Network.ShowBanner( false );
    }

    public bool BannerIsAlive()
    {
        return bannerAlive;
    }

    public bool BannerIsLoaded()
    {
        return bannerLoaded;
    }

    public bool BannerIsDisplay()
    {
        return bannerDisplay && bannerLoaded;
    }

    public void SetSwitchTime( int seconds )
    {
        switchTime = seconds;
        switchTimer = 0;
    }

    void OnBannerLoaded()
    {
        if ( !bannerAlive ) { return; }

        bannerLoaded = true;
        if ( bannerDisplay )
        {
            Network.ShowBanner( true );
            callback( CTE.ADVERTISE_CODE.BANNER_DISPLAY, ServiceCode );
        }
    }

    // While displayed, the banner is reloaded every switchTime seconds
    void Update()
    {
        if ( switchTime <= 0 || !BannerIsDisplay() ) { return; }

        switchTimer += Time.deltaTime;
        if ( switchTimer >= switchTime )
        {
            switchTimer = 0;
            bannerLoaded = false;
            Network.RequestBanner( OnBannerLoaded );
        }
    }
}
