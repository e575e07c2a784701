// Stand-in for the phone's share sheet that ServiceShare calls: the shared pictures kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ShareSheet
{
    public static readonly List<Texture2D> Shared = new List<Texture2D>();

    static ShareSheet() { Host.Resets.Add(Shared.Clear); }

    public static void Share(Texture2D image) { Shared.Add(image); Console.WriteLine("Share sheet: a " + image.width + "x" + image.height + " picture"); }
}
