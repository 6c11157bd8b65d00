/*
 * A Unity test screen with buttons that exercise an ad SDK: it shows icon lists, popups, text
 * dialogs, offerwalls and walls; it loads raw ad data and draws the icons as clickable GUI
 * buttons; and it reports launch, resume, custom, analytics and billing events. Awake sends a
 * launch event first and then builds the button list. Each ad view is created on its first press,
 * keeps the handlers attached then, and is reused on later presses. GetAdData fills the shared
 * dataTextures dictionary through LoadImage coroutines, and OnGUI draws from it every frame.
 * Failed event sends are queued, and when the app returns from pause the queue is retried and
 * every view that exists is resumed and refreshed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mobage.Ad;
using Mobage.Core.Base;
using Mobage.Core.Base.Common;
using Mobage.Core.Base.Ui;

public class AdSDKSample : TestUi
{
    /// <summary>
    /// Each view is created on first use and then kept, so its handlers are attached only once;
    /// OnApplicationPause pauses, resumes and refreshes only those that exist.
    /// </summary>
    private AdIconListView iconListViewA;
    private AdPopupDialog popupDialogB;
    private AdTextDialog textDialogB;
    private AdOfferwall offerwallC;
    private AdWall wallC;
    /// <summary>
    /// User ID attached to every event this class sends, and set as the offerwall TrackingId before
    /// each Show.
    /// </summary>
    private string appSpecificUserId = "12021738";
    /// <summary>
    /// Pairs each loaded ad with its downloaded icon. LoadImage adds entries, OnGUI draws them, and
    /// GetAdData destroys the textures and empties the dictionary before it loads again.
    /// </summary>
    private Dictionary<AdData, Texture2D> dataTextures = new Dictionary<AdData, Texture2D>();


    public AdSDKSample():base()
    {
    }

    void Awake()
    {
        // The launch event goes out before any button is registered, so it is reported once when
        // the scene wakes, with no user action needed.
        SendLaunchEvent();

        AddLabel("Show IconList / Popup");
        AddAction("ShowIconList",   ShowAdIconListViewA);
        AddAction("HideIconList",   HideIconListViewA);
        AddAction("ShowPopup",      ShowAdPopupDialogB);
        AddAction("ShowTextDialog", ShowAdTextDialogB);

        AddLabel("Show Wall");
        AddAction("ShowOfferwall",  ShowAdOfferwallC);
        AddAction("NumberOfferwall", GetNumberOfOfferwall);
        AddAction("ShowWall",       ShowAdWallC);

        AddLabel("Get AdData");
        AddAction("GetAdData", GetAdData);
        AddAction("PrivacyPolicy", PrivacyPolicy);

        AddLabel("Send AdEvent");
        AddAction("CustomEvent", SendCustomEvent);
        AddAction("AnalyticsEvent", SendAnalyticsEvent);
        AddAction("BillingProduct", RegisterBillingProduct);
        AddAction("BillingEvent", SendBillingEvent);
        AddAction("ResendEvent", TryToResendQueuedEvents);

        AddLabel("BillingEventIntegrate Sample");
        AddNextScene("AdSDKBilling");
    }

    /// <summary>
    /// Draws one square button per loaded icon. Pressing one reports a click, and on success opens
    /// the returned URL in the external browser.
    /// </summary>
    protected override void OnGUI()
    {
        base.OnGUI();

        // Returns early when nothing is loaded, so only the base UI is drawn.
        if(dataTextures.Count == 0) {
            return;
        }

        foreach(KeyValuePair<AdData, Texture2D> pair in dataTextures) {
            AdData data = pair.Key;
            Texture2D image = pair.Value;

            float center = Screen.width * 0.5f;
            // Icons line up to the right of screen center, one icon width apart, by their Index.
            // For example, with a screen 800 wide and icons 64 wide, Index 1 gives x = 400 + 64 =
            // 464 and Index 2 gives 528. Height also uses the width, so each button is square.
            Rect rect = new Rect(center + data.IconSize.width * data.Index, 0, data.IconSize.width, data.IconSize.width);

            if(GUI.Button(rect, image)) {
                ClickEvent clickEvent = new ClickEvent(data);

                AdEventReporter reporter = new AdEventReporter();
                // The success callback receives the URL to open; the reporter and data are
                // captured by the lambdas, so they stay valid until the callback runs.
                reporter.SendClickEvent(clickEvent, delegate(string url) {
                    showMessage("Clicked: title={0}, FrameId={1}", data.Title, data.FrameId);
                    reporter.LaunchExternalBrowser(url);
                },
                delegate(AdError error) {
                    showMessage("SendClickEvent Error:" + error);
                });
            }
        }
    }

    /// <summary>
    /// Show is not called here. LoadAd starts a request, and the OnReceiveAd handler shows the view
    /// at the top left only once an ad arrives; a failure only posts a message.
    /// </summary>
    void ShowAdIconListViewA()
    {
        if(iconListViewA == null) {
            iconListViewA = new AdIconListView(FrameId.App_InGame);
            iconListViewA.OnReceiveAd += delegate(AdUi adui) {
                iconListViewA.Show(AdIconListView.BannerPosition.TopLeft);
            };
            iconListViewA.OnFailedToReceiveAd += delegate(AdUi adui, AdError error) {
                showMessage("ShowAdIconListViewA Error: " + error);
            };
            iconListViewA.OnLeaveApplication += delegate(AdUi adui) {
                showMessage("ShowAdIconListViewA OnLeaveApplication");
            };
        }
        // Runs on every press, including the first, so each press asks for a new ad.
        iconListViewA.LoadAd();
    }

    void HideIconListViewA()
    {
        if(iconListViewA != null) {
            iconListViewA.Hide();
        }
    }

    /// <summary>
    /// Works like the icon list, but shows a popup; it shares FrameId.App_InGame_2 with the text
    /// dialog.
    /// </summary>
    void ShowAdPopupDialogB()
    {
        if(popupDialogB == null) {
            popupDialogB = new AdPopupDialog(FrameId.App_InGame_2);
            popupDialogB.OnReceiveAd += delegate(AdUi adui) {
                popupDialogB.Show();
            };
            popupDialogB.OnFailedToReceiveAd += delegate(AdUi adui, AdError error) {
                showMessage("ShowAdPopupDialogB Error: " + error);
            };
            popupDialogB.OnLeaveApplication += delegate(AdUi adui) {
                showMessage("ShowAdPopupDialogB OnLeaveApplication");
            };
            popupDialogB.OnDismissScreen += delegate(AdUi adui) {
                showMessage("ShowAdPopupDialogB OnDismissScreen");
            };
        }
        popupDialogB.LoadAd();
    }

    void ShowAdTextDialogB()
    {
        if(textDialogB == null) {
            textDialogB = new AdTextDialog(FrameId.App_InGame_2);
            textDialogB.OnReceiveAd += delegate(AdUi adui) {
                textDialogB.Show();
            };
            textDialogB.OnFailedToReceiveAd += delegate(AdUi adui, AdError error) {
                showMessage("ShowAdTextDialogB Error: " + error);
            };
            textDialogB.OnLeaveApplication += delegate(AdUi adui) {
                showMessage("ShowAdPTexDialogB OnLeaveApplication");
            };
            textDialogB.OnDismissScreen += delegate(AdUi adui) {
                showMessage("ShowAdTexDialogB OnDismissScreen");
            };
        }
        textDialogB.LoadAd();
    }

    /// <summary>
    /// The offerwall is shown straight away with no LoadAd step. The tracking ID is assigned again
    /// before every Show.
    /// </summary>
    void ShowAdOfferwallC()
    {
        if(offerwallC == null) {
            offerwallC = new AdOfferwall(FrameId.Wall);
            offerwallC.OnLeaveApplication += delegate(AdUi adui) {
                showMessage("ShowAdOfferwallC OnLeaveApplication");
            };
            offerwallC.OnDismissScreen += delegate(AdUi adui) {
                showMessage("ShowAdOfferwallC OnDismissScreen");
            };
        }
        offerwallC.TrackingId = appSpecificUserId;
        offerwallC.Show();
    }

    /// <summary>
    /// Reuses the offerwall field, or creates it when empty, so the count can be fetched without
    /// showing anything. The result arrives through the success or error callback.
    /// </summary>
    void GetNumberOfOfferwall()
    {
        if(offerwallC == null) {
            offerwallC = new AdOfferwall(FrameId.Wall);
        }

        offerwallC.GetNumberOfAds(delegate(int count) {
            showMessage("GetNumberOfAds count = {0}", count);
        }, delegate(AdError error) {
            showMessage("GetNumberOfAds Error:" + error);
        });
    }

    /// <summary>
    /// Like the offerwall, the wall is shown directly on each press.
    /// </summary>
    void ShowAdWallC()
    {
        if(wallC == null) {
            wallC = new AdWall(FrameId.Wall);
            wallC.OnLeaveApplication += delegate(AdUi adui) {
                showMessage("ShowAdWallC OnLeaveApplication");
            };
            wallC.OnDismissScreen += delegate(AdUi adui) {
                showMessage("ShowAdWallC OnDismissScreen");
            };
        }
        wallC.Show();
    }

    /// <summary>
    /// Old textures are released with DestroyImmediate before Clear, because Unity does not free a
    /// Texture2D when its reference is dropped. The loader then asks for ads from two frames and
    /// starts one image download per ad it receives.
    /// </summary>
    void GetAdData()
    {
        if(dataTextures.Count > 0) {
            foreach(KeyValuePair<AdData, Texture2D> pair in dataTextures) {
                if(pair.Value != null) {
                    DestroyImmediate(pair.Value);
                }
            }
            dataTextures.Clear();
        }

        AdDataLoader loader = new AdDataLoader();
        loader.StartIndex = 1;
        loader.AddFrame(FrameId.App_InGame);
        loader.AddFrame(FrameId.App_InGame_2);
        loader.OnReceiveAds += delegate(AdDataLoader l, List<AdData> dataList) {
            foreach(AdData data in dataList) {
                StartCoroutine(LoadImage(data));
            }
        };
        loader.OnFailedToReceiveAds += delegate(AdDataLoader l, AdError error) {
            showMessage("AdDataLoader Error:" + error);
        };
        loader.LoadAd();
    }

    /// <summary>
    /// The coroutine waits on the WWW request, then either reports the error or adds the ad and its
    /// texture. A failed download adds no entry, so that ad gets no button. The using block
    /// disposes the request after either path.
    /// </summary>
    IEnumerator LoadImage(AdData data)
    {
        using(WWW www = new WWW(data.IconUrl)) {
            yield return www;

            MLog.d(data.ToString());
            if(!string.IsNullOrEmpty(www.error)) {
                showMessage("LoadImage error : " + www.error);
            } else {
                // The texture starts at width × width; LoadImageIntoTexture then fills it with the
                // downloaded image data.
                Texture2D image = new Texture2D(data.IconSize.width, data.IconSize.width);
                www.LoadImageIntoTexture(image);
                dataTextures.Add(data, image);
            }
        }
    }

    /// <summary>
    /// Builds a new dialog on each call, with handlers that only post messages.
    /// </summary>
    void PrivacyPolicy()
    {
        AdPrivacyPolicyDialog dialog = new AdPrivacyPolicyDialog();

        dialog.OnDismissScreen += delegate(AdPrivacyPolicyDialog thisDialog) {
            showMessage("AdPrivacyPolicyDialog dismiss");
        };
        dialog.OnLeaveApplication += delegate(AdPrivacyPolicyDialog thisDialog) {
            showMessage("AdPrivacyPolicyDialog LeaveApplication");
        };

        dialog.Show();
    }

    /// <summary>
    /// When the success callback reports that browser tracking is needed, the given URL is opened
    /// in the external browser. A failure here is only reported and is not queued for resending.
    /// </summary>
    void SendLaunchEvent()
    {
        LaunchEvent launchEvent = new LaunchEvent();
        launchEvent.UserId = appSpecificUserId;
        launchEvent.PutPayload("player_grade", "1");
        launchEvent.PutPayload("player_level", "10");

        AdEventReporter reporter = new AdEventReporter();
        Debug.Log("**** SendLaunchEvent");
        reporter.SendLaunchEvent(launchEvent, delegate(bool isBrowserAdTrackingNeeded, string browserAdTrackingURL) {
            showMessage("isBrowser:{0}, TrackingURL:{1}", isBrowserAdTrackingNeeded, browserAdTrackingURL);
            Debug.Log("**** SendLaunchEvent Success: ");
            Debug.Log("isBrowserAdTrackingNeeded: " + isBrowserAdTrackingNeeded);
            Debug.Log("browserAdTrackingURL: " + browserAdTrackingURL);
            if(isBrowserAdTrackingNeeded) {
                reporter.LaunchExternalBrowser(browserAdTrackingURL);
            }
        }, delegate(AdError error) {
            showMessage("sendAdLaunchEvent Error:" + error);
            Debug.Log("SendAdLaunchEvent Error:" + error);
        });
    }

    /// <summary>
    /// The resume event is sent through SendAnalyticsEvent. If the send fails, it is enqueued so
    /// that TryToResendQueuedEvents can retry it later.
    /// </summary>
    void SendResumeEvent()
    {
        ResumeEvent resumeEvent = new ResumeEvent();
        resumeEvent.UserId = appSpecificUserId;
        resumeEvent.PutPayload("player_grade", "1");
        resumeEvent.PutPayload("player_level", "10");

        AdEventReporter reporter = new AdEventReporter();
        Debug.Log("**** SendResumeEvent");
        reporter.SendAnalyticsEvent(resumeEvent, delegate() {
            showMessage("sendResumeEvent Success");
        }, delegate(AdError error) {
            showMessage("sendResumeEvent Error:" + error);
            Debug.Log("**** SendResumeEvent Error:" + error);
            AdEventReporter.EnqueueUnsentEvent(resumeEvent);
        });
    }

    /// <summary>
    /// The reporter is asked first whether this event ID has already gone out, so a repeated press
    /// only posts a message and sends nothing. A failed send is queued for retry.
    /// </summary>
    void SendCustomEvent()
    {
        string eventId = "TUTORIAL_COMPLETE";
        CustomEvent customEvent = new CustomEvent(eventId);

        AdEventReporter reporter = new AdEventReporter();
        if(!reporter.IsCustomEventSent(customEvent)) {
            reporter.SendCustomEvent(customEvent, delegate() {
                 showMessage("SendCustomEvent " + eventId + " Success");
            }, delegate(AdError error) {
                 showMessage("SendCustomEvent " + eventId + " Error:" + error);
                 AdEventReporter.EnqueueUnsentEvent(customEvent);
            });
        } else {
            showMessage("SendCustomEvent " + eventId + " has been already sent.");
        }
    }

    /// <summary>
    /// Sends an analytics event with the same user ID and payload keys as the launch event, and
    /// queues it for resend if it fails.
    /// </summary>
    void SendAnalyticsEvent()
    {
        string eventId = "ANALYTICS_SAMPLE";
        AnalyticsEvent someEvent = new AnalyticsEvent(eventId);
        someEvent.UserId = appSpecificUserId;
        someEvent.PutPayload("player_grade", "1");
        someEvent.PutPayload("player_level", "10");

        AdEventReporter reporter = new AdEventReporter();
        reporter.SendAnalyticsEvent(someEvent, delegate() {
            showMessage("SendAnalyticsEvent " + eventId + " Success");
        }, delegate(AdError error) {
            showMessage("SendAnalyticsEvent " + eventId + " Error:" + error);
            AdEventReporter.EnqueueUnsentEvent(someEvent);
        });
    }

    /// <summary>
    /// Android registers an IAB product priced at 108 JPY; every other platform registers an IAP
    /// product priced at 0.99 USD.
    /// </summary>
    void RegisterBillingProduct()
    {
        BillingProduct product = null;

        if(Application.platform == RuntimePlatform.Android) {
            product = new IABBillingProduct("productId", new Decimal(108), "JPY", "￥108");
        } else {
            product = new IAPBillingProduct("productId", new Decimal(0.99), "USD", "$0.99");
        }

        AdEventReporter reporter = new AdEventReporter();
        reporter.RegisterBillingProduct(product, delegate() {
            showMessage("RegisterBillingProduct Success:\n" + product);
        }, delegate(AdError error) {
            showMessage("RegisterBillingProduct Error:\n" + error);
        });
    }

    /// <summary>
    /// Each platform uses its own event type; the IAP constructor takes an extra integer argument,
    /// 1 here. Both kinds get the same user ID and payload, and a failed send is queued.
    /// </summary>
    void SendBillingEvent()
    {
        BillingEvent billingEvent = null;

        if(Application.platform == RuntimePlatform.Android) {
            billingEvent = new IABBillingEvent("TransactionId", "productId");
        } else {
            billingEvent = new IAPBillingEvent("TransactionId", "productId", 1);
        }

        billingEvent.UserId = appSpecificUserId;
        billingEvent.PutPayload("player_grade", "1");
        billingEvent.PutPayload("player_level", "10");

        AdEventReporter reporter = new AdEventReporter();
        reporter.SendBillingEvent(billingEvent, delegate() {
            showMessage("SendBillingEvent Success:\n" + billingEvent);
        }, delegate(AdError error) {
            showMessage("SendBillingEvent Error:\n" + error);
            AdEventReporter.EnqueueUnsentEvent(billingEvent);
        });
    }

    /// <summary>
    /// A static call that retries every queued event. The callback receives one result per event:
    /// an empty list posts a single message, and otherwise each result is reported and counted by
    /// outcome.
    /// </summary>
    void TryToResendQueuedEvents()
    {
        showMessage("Start TryToResendQueue...");

        AdEventReporter.TryToResendQueuedEvents(delegate(List<AdEventReporter.ResentEventResult> resentEventResults) {
            if(resentEventResults.Count == 0) {
                showMessage("resentEventResults is empty.");
                return;
            }

            int successCount = 0;
            int errorCount = 0;

            foreach (AdEventReporter.ResentEventResult result in resentEventResults) {
                if (result.isSuccess) {
                    showMessage("Resend Success. AdEvent:{0}", result.adEvent);
                    successCount++;
                } else {
                    showMessage("Resend Error.   AdEvent:{0}, AdError:{1}", result.adEvent, result.adError);
                    errorCount++;
                }
            }

            showMessage("ResentEventResult successCount={0}, errorCount={1} ", successCount, errorCount);
        });
    }
    
    /// <summary>
    /// On pause, each existing view except the text dialog gets OnPause. On resume, a resume event
    /// is sent and the queue is retried, then each of those views gets OnResume followed by
    /// RefreshAd.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if(pauseStatus) {
            if(iconListViewA != null) {
                iconListViewA.OnPause();
            }
            if(popupDialogB != null) {
                popupDialogB.OnPause();
            }
            if(offerwallC != null) {
                offerwallC.OnPause();
            }
            if(wallC != null) {
                wallC.OnPause();
            }
        } else {
            SendResumeEvent();
            TryToResendQueuedEvents();
            if(iconListViewA != null) {
                iconListViewA.OnResume();
                iconListViewA.RefreshAd();
            }
            if(popupDialogB != null) {
                popupDialogB.OnResume();
                popupDialogB.RefreshAd();
            }
            if(offerwallC != null) {
                offerwallC.OnResume();
                offerwallC.RefreshAd();
            }
            if(wallC != null) {
                wallC.OnResume();
                wallC.RefreshAd();
            }
        }
    }
}
