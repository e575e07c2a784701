public class ServiceUnityAds : ServiceAds<ServiceUnityAds>
{
    protected override AdNetwork Network { get { return AdNetwork.UnityAds; } }
    protected override CTE.ADVERTISE_SERVICE ServiceCode { get { return CTE.ADVERTISE_SERVICE.UNITYADS; } }
}
