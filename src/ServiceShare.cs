using UnityEngine;

public class ServiceShare : Service<ServiceShare>
{
    //============================= 
    // PUBLIC
    public void ShareScreenshot(Texture2D img)
    {
        ShareSheet.Share(img);
        Debug.Log("* * * (Share) Screenshot to the share sheet ...");
    }
}
