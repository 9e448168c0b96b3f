// Stand-in for the analytics wrappers AnalyticsEvent and GoogleAnalyticsV4 (global namespace): events are written to the log only.
using System;
using UnityEngine;

/// <summary>
/// Base of components that report analytics under a keyword; the static calls log the event.
/// </summary>
public class AnalyticsEvent : MonoBehaviour
{
    public string analyticsKeyWord = string.Empty;

    /// <summary>
    /// Runs the logging action only when <paramref name="send"/> is true.
    /// </summary>
    public static void CheckLogEvent(bool send, Action log)
    {
        if (send && log != null)
        {
            log();
        }
    }

    public static void LogEvent(string eventName)
    {
        Write("Event", eventName);
    }

    public static void LogItemClickEvent(string item)
    {
        Write("ItemClick", item);
    }

    public static void LogItemClickEvent(string item, string keyword)
    {
        Write("ItemClick", item, keyword);
    }

    public static void LogItemSuccessEvent(string item)
    {
        Write("ItemSuccess", item);
    }

    public static void LogItemSuccessEvent(string item, string keyword)
    {
        Write("ItemSuccess", item, keyword);
    }

    public static void LogItemShowEvent(string item)
    {
        Write("ItemShow", item);
    }

    public static void LogUnlockItemClickEvent(string item, string detail, string way)
    {
        Write("UnlockItemClick", item, detail, way);
    }

    public static void LogUnlockItemSuccessEvent(string item, string detail, string way)
    {
        Write("UnlockItemSuccess", item, detail, way);
    }

    static void Write(string kind, params string[] values)
    {
        Debug.Log("Analytics " + kind + ": " + string.Join(" | ", values));
    }
}

/// <summary>
/// Google Analytics as the game calls it: events go to the log.
/// </summary>
public class GoogleAnalyticsV4
{
    static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public static GoogleAnalyticsV4 getInstance()
    {
        return instance;
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GoogleAnalytics event: " + eventCategory + " | " + eventAction + " | " + eventLabel + " | " + value);
    }
}
