/*
 * Wraps the ad SDK for the whole game: Awake registers callbacks, starts the SDK with appID and
 * keeps this object alive across scene loads as the static instance. All callbacks except
 * rewarded-completed only log, and that one credits coins to the scene's ScoreHandler. A stored
 * "noAd" PlayerPrefs key, written by DisableAd, blocks video ads but not rewarded ones.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdController : MonoBehaviour
{
    public static AdController instance;

    public bool debug;
    public bool test;
    public bool noAd;
    public string appID;
    public string debugColorHEX = "33691E";

    public int coinsForRewardedAd = 100;

    static string debugPrefix = string.Empty;

    Coroutine showAdWhenReady;

    static Action<string, string> OnInterstitialStarted;
    static Action<string, string> OnInterstitialClosed;
    static Action<string, string> OnInterstitialFailedToAppear;
    static Action<string, string> OnInterstitialClicked;
    static Action<string, string> OnFirstInterstitialLoad;
    static Action OnBannerLoad;
    static Action<string> OnBannerFailedToLoad;
    static Action OnBannerClicked;

    private void Awake()
    {
        // Rich-text colour tag for console messages; it is built before InitializeAdToApp because
        // the test-mode log there uses it.
        debugPrefix = "<color=#" + debugColorHEX + "><b>AdController:</b></color> ";
        InitializeAdToApp();
        instance = this;
        DontDestroyOnLoad(gameObject);

        CheckNoAd();
    }


    ////////////////////////    NO AD     //////////////////////////
    public void CheckNoAd()
    {
        // Only the key's presence counts; without it noAd keeps its inspector value.
        if (PlayerPrefs.HasKey("noAd"))
        {
            noAd = true;
            print("There is no ad");
        }
    }

    public void DisableAd()
    {
        //The string has no meaning.
        PlayerPrefs.SetString("noAd", "true");
        // Saved at once instead of waiting for OnApplicationPause, so the flag survives an abrupt
        // exit.
        PlayerPrefs.Save();
        noAd = true;

    }
	/////////////////////////////////////////////////////////////////


	#region INITIALIZE

	public void InitializeAdToApp()
    {
        //Initialize
        AdToApp.AdToAppSDKDelegate callback =
        AdToApp.AdToAppSDKDelegate.CreateInstance(this);

        //Set Callbacks
        callback.OnInterstitialStarted += (adType, provider) => {
            Debug.Log(string.Format("OnInterstitialStarted: type {0}, provider: {1}",
            adType, provider));
        };

        callback.OnInterstitialClosed += (adType, provider) => {
            Debug.Log(string.Format("OnInterstitialClosed: type {0}, provider: {1}",
            adType, provider));
        };

        callback.OnInterstitialFailedToAppear += (adType, provider) => {
            Debug.Log(string.Format("OnInterstitialFailedToAppear: type {0}, provider: {1}",
            adType, provider));
        };

        callback.OnInterstitialClicked += (adType, provider) => {
            Debug.Log(string.Format("OnInterstitialClicked: type {0}, provider: {1}",
            adType, provider));
        };

        callback.OnFirstInterstitialLoad += (adType, provider) => {
            Debug.Log(string.Format("onFirstInterstitialLoad: type {0}, provider: {1}",
            adType, provider));
        };

        callback.OnRewardedCompleted += OnRewardedAdComplete;

        callback.OnBannerLoad += () => {
            Debug.Log("OnBannerLoad");
        };

        callback.OnBannerFailedToLoad += (error) => {
            Debug.Log("OnBannerFailedToLoad " + error);
        };

        callback.OnBannerClicked += () => {
            Debug.Log("OnBannerClicked");
        };

        // test is read only when this method runs, and test mode is set before start is called
        // below.
        if (test)
        {
            AdToApp.AdToAppBinding.setTestMode(true);
            print(debugPrefix + "Test mode enabled");
        }

        AdToApp.AdToAppBinding.setCallbacks(callback);
        AdToApp.AdToAppBinding.start("VideoRewarded", appID);
    }
    #endregion

    #region REWARDED_VIDEO

    public void ShowRewardedAd()
    {
        if (debug) print(debugPrefix + " loading rewarded ad...");

        // Shows only an ad the SDK already has ready; otherwise nothing is retried and only the
        // debug log reports it.
        if (AdToApp.AdToAppBinding.hasInterstitial("Rewarded"))
            AdToApp.AdToAppBinding.showInterstitial("Rewarded");
        else if (debug) print(debugPrefix + " rewarded AD not available");

    }

    public void OnRewardedAdComplete(string adProvider, string currencyName, string currencyValue)
    {
        // Grants coinsForRewardedAd coins; the SDK's currency value is only logged.
        print(debugPrefix + "Reward for watching ad: " + currencyValue);
        // Found at reward time rather than cached, so a ScoreHandler must exist in the scene
        // loaded then; with 100 coins per ad a balance of 250 becomes 350.
        ScoreHandler scoreHandler = FindObjectOfType<ScoreHandler>();
        scoreHandler.SpecialScore += coinsForRewardedAd;
        // Stored with SetInt only; it reaches disk at the next PlayerPrefs.Save, such as the one
        // in OnApplicationPause.
        PlayerPrefs.SetInt("SpecialScore", scoreHandler.SpecialScore);
        
    }

    #endregion

    public void ShowVideoAd()
    {
        if (!noAd)
        {
            if (debug) print(debugPrefix + " loading video ad...");

            if (AdToApp.AdToAppBinding.hasInterstitial("Video"))
                AdToApp.AdToAppBinding.showInterstitial("Video");
            else if (debug) print(debugPrefix + "Video AD not available");
        }
        else
        {
            print("No ad");
        }
    }



    /// <summary>
    /// Flushes the PlayerPrefs changes made across the game, including scores and unlocked balls,
    /// when Unity sends the pause message.
    /// </summary>
    private void OnApplicationPause()
    {
        PlayerPrefs.Save();
    }
}
