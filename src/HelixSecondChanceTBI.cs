/*
 * Rewards a finished video with a second chance in the Helix game: OnVideoShown activates it,
 * marks the item unavailable and restarts its cooldown, while OnClick sends the request through
 * the rewarded video controller.
 */
using Firebase.Analytics;
using Pet;
using UnityEngine;

public class HelixSecondChanceTBI : TimeBasedItem
{
    void Awake()
    {
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    public override void OnVideoShown()
    {
        if (HelixGame.Instance != null)
        {
            HelixGame.Instance.ActivateSecondChance();
        }
        available = false;
        UpdateLastTime();

        // Unsubscribes so that only one video grants the second chance.
        AdMob.OnRewardedVideoShown -= OnVideoShown;
    }

    public override void UpdateEffect() { }

    public override void CreateAnalitycsEvent()
    {
        string type = AnalitycsEventType.HelixGame.ToString();

        analitycsEvent = new AnalitycsEvent(type);
        // Records the level and the number of floors passed at the moment the event is built.
        analitycsEvent.AddParameter(new Parameter("HelixGame_SecondChance_Level", HelixGame.Instance.currentLevel));
        analitycsEvent.AddParameter(new Parameter("HelixGame_SecondChance_FloorsWasPassed", HelixGame.Instance.blocksWasPassed));
    }

    void OnClick()
    {
        if (RewardedVideoController.Instance)
        {
            RewardedVideoController.Instance.SetTimeBasedItem(this);
            RewardedVideoController.Instance.ShowRewardDialog(rewardType);
            RewardedVideoController.Instance.RewardDialogYes();
        }
    }
}
