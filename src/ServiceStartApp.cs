public class ServiceStartApp : ServiceAds<ServiceStartApp>
{
    protected override AdNetwork Network { get { return AdNetwork.StartApp; } }
    protected override CTE.ADVERTISE_SERVICE ServiceCode { get { return CTE.ADVERTISE_SERVICE.STARTAPP; } }
}
