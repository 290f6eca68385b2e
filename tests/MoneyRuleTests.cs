/*
 * Checks two rules of the time-based items on a roulette scene whose saved time and stored video
 * count are written into PlayerPrefs before Scene.Load. One test drives video spins down to the
 * crystal state, the other reads the timer label against the remaining cooldown.
 */
using System;
using UnityEngine;
using Xunit;
using State = CustomTimeBasedItem.RouletteState;

/// <summary>The rules the roulette and the time-based items rest on.</summary>
public class MoneyRuleTests {
    static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    static CustomTimeBasedItem Roulette(int storedCoins) {
        var item = Scenes.Roulette();
        // The saved time is now, so the item loads inside its cooldown.
        PlayerPrefs.SetInt("timebaseditem_1_time", Now);
        PlayerPrefs.SetInt("timebaseditem_1_video_shown", storedCoins);
        Scene.Load();
        return item;
    }

    [Fact]
    public void ARestartInTheCooldownKeepsAVideoSpinForEachKeptCoinAndAFullCountGivesCrystals() {
        Assert.Equal(State.Crystals, Roulette(3).state);
        var item = Roulette(2);
        for (int kept = 2; kept > 0; kept--) {
            Assert.Equal(State.Video, item.state);
            item.SendMessage("OnClick");
            Host.Run(3.1f);
        }
        Assert.Equal(State.Crystals, item.state);
        Assert.Equal(2, AdMob.Instance.rewardedVideos);
    }

    [Fact]
    public void AnItemInItsCooldownShowsTheTimeLeft() {
        var item = Roulette(2);
        int start = Now;
        // Moving the saved time back by cooldownSeconds minus 100 leaves 100 seconds; the lower
        // bound allows for the whole seconds that pass before the label is read.
        PlayerPrefs.SetInt("timebaseditem_1_time", start - item.cooldownSeconds + 100);
        Host.Frame();
        int elapsed = Now - start;
        Assert.False(item.available);
        Assert.InRange(TimeSpan.Parse(item.timerLabel.text).TotalSeconds, 100 - elapsed, 100);
    }
}
