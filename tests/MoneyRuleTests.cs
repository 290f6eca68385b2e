using UnityEngine;
using Xunit;

/// <summary>The rules the roulette, the locks and the time-based items rest on.</summary>
public class MoneyRuleTests {
    static int Now => (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    static CustomTimeBasedItem Roulette(int storedCoins) {
        var item = Scenes.Roulette();
        PlayerPrefs.SetInt("timebaseditem_1_time", Now);
        PlayerPrefs.SetInt("timebaseditem_1_video_shown", storedCoins);
        Scene.Load();
        return item;
    }

    [Fact]
    public void StoredCoinsStrictlyBetweenZeroAndMaxGiveVideoSpinsElseCrystals() {
        Assert.Equal(CustomTimeBasedItem.RouletteState.Crystals, Roulette(0).state);
        Assert.Equal(CustomTimeBasedItem.RouletteState.Video, Roulette(1).state);
        Assert.Equal(CustomTimeBasedItem.RouletteState.Video, Roulette(2).state);
        Assert.Equal(CustomTimeBasedItem.RouletteState.Crystals, Roulette(3).state);
    }

    [Fact]
    public void ACrystalSpinShortOfCrystalsIsRefused() {
        var item = Roulette(0);
        PlayerPrefs.SetInt("CustomCurrency", 4);
        item.SendMessage("OnClick");
        Assert.False(item.rouletteScript.isSpinning);
        Assert.Equal(4, PlayerPrefs.GetInt("CustomCurrency"));
        Assert.True(RewardedVideoController.Instance.denySound.isPlaying);
    }

    [Fact]
    public void APurchaseShortOfCoinsIsRefused() {
        var shop = Scenes.Lock()[0];
        Scene.Load();
        var rvc = RewardedVideoController.Instance;
        rvc.AddCurrency(99);
        shop.ShowLockDialog();
        rvc.LockDialogYes();
        Assert.False(shop.available);
        Assert.Equal(0, PlayerPrefs.GetInt("lockitem_1"));
        Assert.Equal(99, rvc.coins);
        Assert.True(rvc.denySound.isPlaying);
    }

    [Fact]
    public void AnItemIsAvailableAgainOnceItsCooldownHasPassed() {
        var item = Roulette(2);
        PlayerPrefs.SetInt("timebaseditem_1_time", Now - item.cooldownSeconds + 10);
        Host.Frame();
        Assert.False(item.available);
        Assert.Matches("00:00:(10|09)", item.timerLabel.text);
        PlayerPrefs.SetInt("timebaseditem_1_time", Now - item.cooldownSeconds);
        Host.Frame();
        Assert.True(item.available);
        Assert.Equal(CustomTimeBasedItem.RouletteState.Free, item.state);
    }
}
