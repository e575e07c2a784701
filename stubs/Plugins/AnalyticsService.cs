// Stand-in for the analytics service that ServiceUnityAnalytics calls: events kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AnalyticsService
{
    public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

    static AnalyticsService() { Host.Resets.Add(Events.Clear); }

    public static void Send(string eventName, Dictionary<string, object> data)
    {
        Events.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, data));
        Console.WriteLine("Analytics: " + eventName + " {" + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
