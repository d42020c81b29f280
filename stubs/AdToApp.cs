// Stand-in for the AdToApp ad SDK: no ad network is reached. The ad types named at start are
// available; showing one prints it and raises the SDK's events, as a watched ad would.
using System;
using UnityEngine;

namespace AdToApp
{
    public class AdToAppSDKDelegate
    {
        const string Provider = "stand-in";

        public event Action<string, string> OnInterstitialStarted;
        public event Action<string, string> OnInterstitialClosed;
        public event Action<string, string> OnInterstitialFailedToAppear;
        public event Action<string, string> OnInterstitialClicked;
        public event Action<string, string> OnFirstInterstitialLoad;
        public event Action<string, string, string> OnRewardedCompleted;
        public event Action OnBannerLoad;
        public event Action<string> OnBannerFailedToLoad;
        public event Action OnBannerClicked;

        public static AdToAppSDKDelegate CreateInstance(MonoBehaviour owner) => new AdToAppSDKDelegate();

        internal void Show(string adType)
        {
            OnInterstitialStarted?.Invoke(adType, Provider);
            if (adType == "Rewarded")
            {
                OnRewardedCompleted?.Invoke(Provider, "reward", "1");
            }
            OnInterstitialClosed?.Invoke(adType, Provider);
        }
    }

    public static class AdToAppBinding
    {
        static AdToAppSDKDelegate callbacks;
        static string startedAdTypes;
        static bool testMode;

        public static void setTestMode(bool enabled) => testMode = enabled;
        public static void setCallbacks(AdToAppSDKDelegate sdkDelegate) => callbacks = sdkDelegate;
        public static void start(string adTypes, string appId) => startedAdTypes = adTypes;

        public static bool hasInterstitial(string adType) => startedAdTypes != null && startedAdTypes.Contains(adType);

        public static void showInterstitial(string adType)
        {
            Debug.Log("Ad: showing a " + adType + " ad" + (testMode ? " (test mode)" : ""));
            callbacks?.Show(adType);
        }
    }
}
