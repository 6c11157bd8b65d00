/*
 * A test screen that sends ad events through a helper object instead of building each event by
 * hand. Every method creates a new helper with the fixed user ID, hands it the shared payload
 * where needed, and calls one send method; the results are only visible in the log. Awake builds
 * the payload before sending the launch event and registering buttons, and the pause handler sends
 * a resume event and retries the queue when the app comes back.
 */
using System.Collections.Generic;
using UnityEngine;
using Mobage.Core.Base;
using Mobage.Ad;
using Mobage.Core.Base.Ui;

public class HelperAPISample : TestUi
{
    /// <summary>
    /// Built in Awake, so it must run before any method that calls SetPayload; every helper here
    /// reads the same dictionary.
    /// </summary>
    private Dictionary<string, string> payload;
    private string appSpecificUserId = "u1234567";


    public HelperAPISample():base()
    {
    }

    void Awake()
    {
        showMessage("SendLaunchEvent on Awake. Please Check Log");
        // Must come before the helper below reads the payload, which happens before any button
        // press.
        payload = new Dictionary<string, string>();
        payload.Add("player_grade", "1");
        payload.Add("player_level", "10");
        AdEventReporterHelper eHelper = new AdEventReporterHelper(appSpecificUserId);
        eHelper.SetPayload(payload);
        eHelper.SendLaunchEvent();

        AddAction("CustomEvent", SendCustomEvent);
        AddAction("AnalyticsEvent", SendAnalyticsEvent);
        AddAction("ResendEvent", TryToResendQueuedEvents);
    }

    void SendLaunchEvent()
    {
        showMessage("SendLaunchEvent Run. Please Check Log");
        AdEventReporterHelper eHelper = new AdEventReporterHelper(appSpecificUserId);
        eHelper.SetPayload(payload);
        eHelper.SendLaunchEvent();
    }

    void SendLaunchEventWithoutBrowserTracking()
    {
        showMessage("SendLaunchEventWithoutBrowserTracking Run. Please Check Log");
        AdEventReporterHelper eHelper = new AdEventReporterHelper(appSpecificUserId);
        eHelper.SetPayload(payload);
        eHelper.SendLaunchEventWithoutBrowserTracking();
    }

    void SendLaunchEventWithFOX()
    {
        showMessage("SendLaunchEventWithFOX Run. Please Check Log");
        AdEventReporterHelper eHelper = new AdEventReporterHelper(appSpecificUserId);
        eHelper.SetPayload(payload);
        eHelper.SendLaunchEventWithFOX();
    }

    void SendResumeEvent()
    {
        showMessage("SendResumeEvent Run. Please Check Log");
        AdEventReporterHelper eHelper = new AdEventReporterHelper(appSpecificUserId);
        eHelper.SetPayload(payload);
        eHelper.SendResumeEvent();
    }

    /// <summary>
    /// No payload is set, so the custom event carries only the user ID given to the helper.
    /// </summary>
    void SendCustomEvent()
    {
        showMessage("SendCustomEvent Run. Please Check Log");
        AdEventReporterHelper eHelper = new AdEventReporterHelper(appSpecificUserId);
        eHelper.SendCustomEvent("TUTORIAL_COMPLETE");
    }

    void SendAnalyticsEvent()
    {
        showMessage("SendAnalyticsEvent Run. Please Check Log");
        AdEventReporterHelper eHelper = new AdEventReporterHelper(appSpecificUserId);
        eHelper.SetPayload(payload);
        eHelper.SendAnalyticsEvent("ANALYTICS_SAMPLE");
    }

    /// <summary>
    /// Retries queued events through the helper, without a payload.
    /// </summary>
    void TryToResendQueuedEvents()
    {
        showMessage("TryToResendQueuedEvents Run. Please Check Log");
        AdEventReporterHelper eHelper = new AdEventReporterHelper(appSpecificUserId);
        eHelper.TryToResendQueuedEvents();
    }
    
    /// <summary>
    /// Acts only when the app returns from pause: it sends a resume event, then retries queued
    /// events with the same helper.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if(!pauseStatus) {
            showMessage("SendResumeEvent OnApplicationPause. Please Check Log");
            AdEventReporterHelper eHelper = new AdEventReporterHelper(appSpecificUserId);
            eHelper.SetPayload(payload);
            eHelper.SendResumeEvent();
            eHelper.TryToResendQueuedEvents();
        }
    }
}
