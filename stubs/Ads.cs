// Stand-in for the AdMob and Chartboost ad SDKs: not the SDKs, and no ads (there is no network here).
// The ad side raises AdmobAdAgent's callbacks; a Chartboost interstitial is logged and nothing shows.
using System;
using UnityEngine;

public static class AdmobAdAgent
{
    public static Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication;
    public static Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial;
    public static Action OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial;
    public static Action OnLeaveApplicationInterstitial, OnAdShown, OnAdHidden;

    /// <summary>Keeps the first listener object across scene loads; a later one is destroyed.</summary>
    public static void RetainGameObject(ref bool found, GameObject go)
    {
        if (found)
        {
            UnityEngine.Object.Destroy(go);
            return;
        }
        found = true;
        UnityEngine.Object.DontDestroyOnLoad(go);
    }
}

public sealed class AdmobAd
{
    static readonly AdmobAd instance = new AdmobAd();
    public static AdmobAd Instance() => instance;
}

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        public static void showInterstitial(CBLocation location) => Debug.Log("Chartboost: interstitial asked for at " + location);
    }
}
