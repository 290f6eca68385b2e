// Stand-in for the ad service: interstitials and rewarded videos are counted and printed, as no ad can be
// shown here. A rewarded video that was shown raises OnRewardedVideoShown.
using UnityEngine;

public class AdMob : MonoBehaviour {
    public static AdMob Instance;
    public delegate void RewardedVideoShownEvent();
    public static event RewardedVideoShownEvent OnRewardedVideoShown;
    public int interstitials, interstitialBanners, rewardedVideos;

    void Awake() { Instance = this; }

    public void ShowInterstitial() => Debug.Log("AdMob: interstitial shown, " + ++interstitials + " in all");

    public void ShowInterstitialBanner() => Debug.Log("AdMob: interstitial banner shown, " + ++interstitialBanners + " in all");

    public void ShowRewardedVideo() {
        Debug.Log("AdMob: rewarded video shown, " + ++rewardedVideos + " in all");
        OnRewardedVideoShown?.Invoke();
    }
}
