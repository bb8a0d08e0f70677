// Stand-in for the analytics service's wrapper (M_AppsFlyer, not rebuilt): records and logs each event.
using System.Collections.Generic;
using UnityEngine;

public class M_AppsFlyer
{
    public static readonly M_AppsFlyer Instance = new M_AppsFlyer();
    public readonly List<string> events = new List<string>();

    public void TrackRichEvent(string eventName, string price, string currency)
    {
        events.Add(eventName);
        Debug.Log("analytics " + eventName + " " + price + " " + currency);
    }
}
