// Stand-in for the ad networks (UnityAds, StartApp, AdMob) that ServiceUnityAds, ServiceStartApp
// and ServiceAdMob call: each request fills in the next frame, and a shown video is watched to its
// end unless a test says otherwise.
using System;
using UnityEngine;

public class AdNetwork
{
    public static readonly AdNetwork UnityAds = new AdNetwork("UnityAds"), StartApp = new AdNetwork("StartApp"), AdMob = new AdNetwork("AdMob");

    readonly string name;

    /// <summary>Whether the viewer watches a video to its end.</summary>
    public bool Finishes = true;

    /// <summary>Whether this network's banner is on screen.</summary>
    public bool BannerShown;

    AdNetwork(string name)
    {
        this.name = name;
        Host.Resets.Add(() => { Finishes = true; BannerShown = false; });
    }

    public void RequestVideo(Action onLoaded) { Host.Later(onLoaded); }

    public void ShowVideo(Action<bool> onClosed)
    {
        Console.WriteLine(name + ": playing a video");
        bool finished = Finishes;
        Host.Later(() => onClosed(finished));
    }

    public void RequestBanner(Action onLoaded) { Host.Later(onLoaded); }

    public void ShowBanner(bool visible)
    {
        BannerShown = visible;
        Console.WriteLine(name + ": banner " + (visible ? "shown" : "hidden"));
    }
}
