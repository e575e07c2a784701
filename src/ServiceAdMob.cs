public class ServiceAdMob : ServiceAds<ServiceAdMob>
{
    protected override AdNetwork Network { get { return AdNetwork.AdMob; } }
    protected override CTE.ADVERTISE_SERVICE ServiceCode { get { return CTE.ADVERTISE_SERVICE.ADMOB; } }
    protected override bool HasVideos { get { return false; } }
}
