// Stand-in for the push notification service and the phone's local notifications that
// ServicePush calls: a push id in the next frame, messages kept in memory.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class PushService
{
    static int nextId;
    public static readonly List<string> Shown = new List<string>();
    public static readonly Dictionary<int, string> Scheduled = new Dictionary<int, string>();

    static PushService() { Host.Resets.Add(() => { nextId = 0; Shown.Clear(); Scheduled.Clear(); }); }

    public static void Register(Action<string> onRegistered)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
        string id = Convert.ToHexString(hash).ToLowerInvariant();
        Host.Later(() => onRegistered(id));
    }

    public static void Show(string title, string text) { Shown.Add(title + ": " + text); Console.WriteLine("Notification: " + title + ": " + text); }

    public static int Schedule(string title, string text, int seconds)
    {
        Scheduled[++nextId] = title + ": " + text;
        return nextId;
    }

    public static void Cancel(int id) { Scheduled.Remove(id); }
    public static void CancelAll() { Scheduled.Clear(); }
    public static void ClearAll() { Shown.Clear(); }
}
