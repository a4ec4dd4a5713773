/*
 * Sets up Appodeal interstitial, bottom-banner and rewarded-video ads, shows the banner at start
 * and registers itself for rewarded-video callbacks. The static rewardNum decides what a finished
 * video grants.
 */
using System;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdsManager : MonoBehaviour, IRewardedVideoAdListener {
    private const string appKey = "YOUR_APPODEAL_APP_KEY";
    public static Int32 rewardNum;
    // Start is called before the first frame update
    void Start() {
        InitAds();
        Appodeal.show(Appodeal.BANNER_BOTTOM);
    }
    public void InitAds() {
		Appodeal.disableLocationPermissionCheck();
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER_BOTTOM | Appodeal.REWARDED_VIDEO);
        Appodeal.setRewardedVideoCallbacks(this);
	}
    public void onRewardedVideoLoaded(bool precache) {
	}
	public void onRewardedVideoFailedToLoad() {
	}
	public void onRewardedVideoShown() {
	}
	public void onRewardedVideoFinished(double amount, string name) {		
		// rewardNum 0 continues the crashed run through the Player's CarMove. 1 adds 10 coins and
		// saves the total. 2 asks the main camera's GameUI to double the coins. Any other value
		// grants nothing.
		if (AdsManager.rewardNum == 0)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<CarMove>().ContinueGameForVideo();
        }
        else if(AdsManager.rewardNum == 1)
        {
            moneyManager.Coins += 10;
            PlayerPrefs.SetInt("Coins", moneyManager.Coins);
        }
        else if(AdsManager.rewardNum == 2)
        {
            Camera.main.GetComponent<GameUI>().CollectX2CoinsForVideo();
        }
	}
	public void onRewardedVideoClosed(bool finished) {
	}
	public void onRewardedVideoExpired() {
	}
}
