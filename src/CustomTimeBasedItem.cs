/*
 * Drives a roulette wheel reward that is free while the timed item is available, then costs a
 * rewarded video while the stored wheel count is between zero and the maximum, and otherwise costs
 * crystals. The count is kept in PlayerPrefs under a key built from itemIndex. UpdateEffect reads
 * it and picks the state and buttons each time the wheel stops, OnClick routes a spin through the
 * video controller or a crystal payment, and OnVideoShown applies the spin and saves the new
 * count.
 */
using Firebase.Analytics;
using Pet;
using UnityEngine;

public class CustomTimeBasedItem : TimeBasedItem
{
    public Roulette rouletteScript;
    public GameObject freeButton;
    public GameObject videoButton;
    public GameObject crystalsButton;
    /// <summary>
    /// Last count read from PlayerPrefs by UpdateEffect; it decides between the Video and Crystals
    /// states.
    /// </summary>
    public int rouletteVideoShown;
    public RouletteState state;
    public enum RouletteState
    {
        Free,
        Video,
        Crystals
    }
    private void OnEnable()
    {
        // Recomputes state and buttons every time the wheel reports that it stopped; subscribing
        // here and removing in OnDisable keeps an inactive item from reacting.
        Roulette.OnRouletteStopped += UpdateEffect;
    }

    private void OnDisable()
    {
        Roulette.OnRouletteStopped -= UpdateEffect;
    }

    void Awake()
    {
        //all is now in OnEnable
    }

    /// <summary>
    /// Runs as the reward for a finished video, and directly from OnClick after a crystal payment;
    /// every branch spins the wheel.
    /// </summary>
    public override void OnVideoShown()
    {
        if(state == RouletteState.Crystals)
        {
            rouletteScript.ApplyRotation();
        }
        else if (state == RouletteState.Video)
        {
            rouletteScript.ApplyRotation();
            // Saves whatever count the wheel holds after the spin, so the next UpdateEffect sees
            // it.
            PlayerPrefs.SetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.coins);
        }
        else if (state == RouletteState.Free)
        {
            rouletteScript.ApplyRotation();
            PlayerPrefs.SetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.coins);
            // Only the free spin uses up the timed availability and restarts its cooldown.
            available = false;
            UpdateLastTime();
        }
        // Removes itself so a later rewarded video does not spin the wheel again.
        AdMob.OnRewardedVideoShown -= OnVideoShown;
    }

    public override void UpdateEffect()
    {
        // Without a saved value the count defaults to maxCoins, which leads to the Crystals branch
        // unless the item is available.
        rouletteVideoShown = PlayerPrefs.GetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.maxCoins);
        // The wheel holds the stored count, also after a restart.
        rouletteScript.coins = rouletteVideoShown;
        if (available)
        {
            state = RouletteState.Free;
            rewardType = TypeOfReward.Free;
            timerLabel.gameObject.SetActive(false);
            // A free turn resets the wheel to the full count and saves it, so the paid spins start
            // again from maxCoins.
            rouletteScript.coins = rouletteScript.maxCoins;
            freeButton.SetActive(true);
            videoButton.SetActive(false);
            crystalsButton.SetActive(false);
            rouletteScript.theButton.enabled = true;
            PlayerPrefs.SetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.coins);
        }
        else if (!available)
        {
            timerLabel.gameObject.SetActive(true);
            freeButton.SetActive(false);
            // Example with maxCoins 5: a stored 3 gives Video, while 0 or 5 give Crystals, because
            // both ends are excluded.
            if (rouletteVideoShown > 0 && rouletteVideoShown < rouletteScript.maxCoins)
            {
                rewardType = TypeOfReward.Video;
                state = RouletteState.Video;
                videoButton.SetActive(true);
                crystalsButton.SetActive(false);
                rouletteScript.theButton.enabled = true;
            }
            else
            {
                // rewardType is not read on the crystal path of OnClick, so it stays Free here.
                rewardType = TypeOfReward.Free;
                state = RouletteState.Crystals;
                videoButton.SetActive(false);
                crystalsButton.SetActive(true);
                rouletteScript.theButton.enabled = true;
            }
        }
    }
    public override void CreateAnalitycsEvent()
    {
        string type = AnalitycsEventType.RouletteFree.ToString();
        if (state == RouletteState.Video)
        {
            type = AnalitycsEventType.RouletteVideo.ToString();
        } else if (state == RouletteState.Crystals)
        {
            // Crystals uses a literal event name instead of an AnalitycsEventType member.
            type = "RouletteCrystals";
        }

        analitycsEvent = new AnalitycsEvent(type);
    }

    void OnClick()
    {
        if (state == RouletteState.Video || state == RouletteState.Free)
        {
            // Registers this item as the target, then opens the reward dialog and confirms it in
            // the same sequence of calls.
            if (RewardedVideoController.Instance)
            {
                RewardedVideoController.Instance.SetTimeBasedItem(this);
                RewardedVideoController.Instance.ShowRewardDialog(rewardType);
                RewardedVideoController.Instance.RewardDialogYes();
            }
        }
        else if (state == RouletteState.Crystals)
        {
            if (CustomCurrencyController.Instance)
            {
                // SpinRoulette reports whether the crystals were paid. On success the spin runs at
                // once through OnVideoShown and the current analitycsEvent is logged; otherwise
                // the controller plays its deny feedback.
                if (CustomCurrencyController.Instance.SpinRoulette(rouletteScript.crystalPrice))
                {
                    OnVideoShown();
                    if (Analytics.Instance)
                    {
                        Analytics.Instance.AddLog(analitycsEvent);
                    }
                }
                else
                {
                    if (RewardedVideoController.Instance)
                    {
                        RewardedVideoController.Instance.PlayDeny();
                    }
                }
            }
        }
    }
}
