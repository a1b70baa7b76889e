/*
 * Keeps one listener for the AdMob agent's static banner and interstitial events. Awake hands the
 * shared flag and this GameObject to the agent and calls AdmobAd.Instance(). OnEnable and
 * OnDisable attach and detach every handler, and each handler logs its event when debug is on. A
 * failed interstitial load also asks Chartboost to show its default-location interstitial.
 */
using UnityEngine;

public class AdmobAdListener : MonoBehaviour {
    /// <summary>
    /// When true, each handler writes its own name to the Unity console, prefixed by this type's
    /// name; it has no effect on the Chartboost call.
    /// </summary>
    public bool debug = true;

    /// <summary>
    /// Static, so one value is shared by every instance of this listener. It is passed by reference
    /// so RetainGameObject can both read and change it.
    /// </summary>
    static bool _instanceFound = false; //workaround for android bugged instance

    private void Awake()
    {
        AdmobAdAgent.RetainGameObject(ref _instanceFound, this.gameObject);
        AdmobAd.Instance();
    }

    /// <summary>
    /// The agent's events are static, so a handler added here stays registered until it is removed
    /// in OnDisable. Without that removal, a disabled or destroyed listener would still be called,
    /// and every re-enable would add another copy, so each event would log more than once.
    /// </summary>
    private void OnEnable()
    {
        AdmobAdAgent.OnReceiveAd += OnReceiveAd;
        AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
        AdmobAdAgent.OnPresentScreen += OnPresentScreen;
        AdmobAdAgent.OnDismissScreen += OnDismissScreen;
        AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;
        AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
        AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
        AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
        AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;
        AdmobAdAgent.OnAdShown += OnAdShown;
        AdmobAdAgent.OnAdHidden += OnAdHidden;
    }

    private void OnDisable()
    {
        AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
        AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
        AdmobAdAgent.OnPresentScreen -= OnPresentScreen;
        AdmobAdAgent.OnDismissScreen -= OnDismissScreen;
        AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;
        AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
        AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
        AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
        AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;
        AdmobAdAgent.OnAdShown -= OnAdShown;
        AdmobAdAgent.OnAdHidden -= OnAdHidden;
    }

    void OnReceiveAd()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnReceiveAd() Fired.");
    }

    /// <summary>
    /// The agent's error text is appended to the log line unchanged.
    /// </summary>
    void OnFailedToReceiveAd(string err)
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: "+err);
    }

    void OnPresentScreen()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnPresentScreen() Fired.");
    }

    void OnDismissScreen()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnDismissScreen() Fired.");
    }

    void OnLeaveApplication()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnLeaveApplication() Fired.");
    }

    void OnReceiveAdInterstitial()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnReceiveAdInterstitial() Fired.");
    }

    /// <summary>
    /// Besides the optional log, this handler requests a Chartboost interstitial on every failed
    /// AdMob interstitial load.
    /// </summary>
    void OnFailedToReceiveAdInterstitial(string err)
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: "+err);
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
    }

    void OnPresentScreenInterstitial()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnPresentScreenInterstitial() Fired.");
    }

    void OnDismissScreenInterstitial()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnDismissScreenInterstitial() Fired.");
    }

    void OnLeaveApplicationInterstitial()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired.");
    }

    void OnAdShown()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnAdShown() Fired.");
    }

    void OnAdHidden()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnAdHidden() Fired.");
    }

}
