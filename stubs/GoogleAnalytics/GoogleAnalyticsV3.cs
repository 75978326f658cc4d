// Stand-in for Google Analytics V3 for Unity (outside package): an analytics stand-in that prints each event instead of sending it.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    void Awake()
    {
        instance = this;
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("Analytics event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
