/*
 * Builds tower rounds at chosen levels and checks tower height, the win path, block payouts and
 * progress, interstitials after wins and retries, and the second-chance offer.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the tower round rests on.</summary>
public class TowerRuleTests {
    static HelixGame Tower(int level) {
        var h = Scene.Tower(level);
        Scene.Load();
        return h;
    }

    [Fact]
    public void TowerGrowsByHalfAQuarterAndATenthOfABlockPerLevelThenStops() {
        // Expected heights are 20 at level 10, 42 at 60, 57 at 150 and 62 at 500, past the point
        // where growth stops.
        Assert.Equal(20, Tower(10).maxBlockInTower);
        Assert.Equal(42, Tower(60).maxBlockInTower);
        Assert.Equal(57, Tower(150).maxBlockInTower);
        Assert.Equal(62, Tower(500).maxBlockInTower);
    }

    [Fact]
    public void FallingThroughEveryGapEndsInAWinOnTheLastBlock() {
        var h = Tower(1);
        // Play is asserted to return true, so the round must end with the win or lose window
        // showing.
        Assert.True(TowerHost.Play(_ => null, () => h.gameOverWindowWin.activeSelf || h.gameOverWindowLose.activeSelf));
        Assert.True(h.gameOverWindowWin.activeSelf);
        Assert.False(h.isStarted);
    }

    [Fact]
    public void AThrownBlockPaysSixPlusAFifthOfTheLevel() {
        var h = Tower(12);
        h.blocks[0].ThrowBlock(false);
        // At level 12 the payout is 6 + 12 / 5 = 6 + 2 = 8 coins under integer division.
        Assert.Equal(8, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, h.blocksWasPassed);
        // One passed block fills 1/20 of the bar.
        Assert.Equal(1f / 20f, h.progressBar.fillAmount, 4);
        Host.Frame();
        Assert.Equal(11, h.howManyBlockWasCreated);
    }

    [Fact]
    public void InterstitialAfterAWinFollowsTheLevelJustWon() {
        var h = Tower(1);
        foreach (var (won, shown) in new[] { (1, false), (3, true), (8, true), (9, false), (50, true), (51, true) }) {
            int before = AdMob.Instance.interstitials;
            // currentLevel is set one past the level just won, as it stands after a win.
            h.currentLevel = won + 1;
            h.ResetGameAfterWin();
            Assert.True(shown == (AdMob.Instance.interstitials > before), "level won " + won);
        }
    }

    [Fact]
    public void EveryTwentiethRetryShowsAnInterstitialFromLevelTwenty() {
        var h = Tower(19);
        for (int i = 0; i < 20; i++) h.BtnReset();
        Assert.Equal(0, AdMob.Instance.interstitials);
        h = Tower(20);
        for (int i = 0; i < 19; i++) h.BtnReset();
        Assert.Equal(0, AdMob.Instance.interstitials);
        h.BtnReset();
        Assert.Equal(1, AdMob.Instance.interstitials);
        // The twentieth retry also resets the loss count to 0.
        Assert.Equal(0, h.countLoses);
    }

    [Fact]
    public void SecondChanceNeedsLevelThreeAndMoreThanFiveBlocks() {
        // Level 2 with 6 passed blocks and level 3 with 5 each miss one condition; only level 3
        // with 6 passed blocks shows the window.
        foreach (var (level, passed, offered) in new[] { (2, 6, false), (3, 5, false), (3, 6, true) }) {
            var h = Tower(level);
            h.blocksWasPassed = passed;
            h.GameOver(false);
            Assert.True(offered == h.secondChanceWindow.activeSelf, $"level {level}, {passed} passed");
        }
    }
}
