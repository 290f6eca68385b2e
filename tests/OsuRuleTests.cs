/*
 * Drives the tracing game through its scene host to check levelling, rewards, missed touches,
 * timer drain and element lifetime; each test starts from a game that Started has begun and run
 * for 0.6 seconds.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the tracing game rests on.</summary>
public class OsuRuleTests {
    static OsuController Started() {
        var osu = Scenes.Osu();
        Scene.Load();
        osu.BtnGame();
        Host.Run(0.6f);
        return osu;
    }

    [Fact]
    public void ALevelUpFromSevenOnGivesACrystalAndTheLevelStopsAtTheLastReward() {
        var osu = Started();
        osu.rewardForOneElement = new[] { 0, 5, 6, 7, 8, 9, 10, 11 };
        osu.countElementsForNextLevel = new[] { 1, 1, 1, 1, 1, 1, 1, 1 };
        // With every level needing one element, each assignment of 1 to currentElements is
        // expected to raise the level by one.
        osu.currentLevel = 5;
        osu.currentElements = 1;
        Assert.Equal(6, osu.currentLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("CustomCurrency"));
        osu.currentElements = 1;
        Assert.Equal(7, osu.currentLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("CustomCurrency"));
        osu.currentElements = 1;
        // Level 7 is the last index of the eight-entry reward table, so a further level-up leaves
        // both level and currency unchanged.
        Assert.Equal(7, osu.currentLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("CustomCurrency"));
    }

    [Fact]
    public void AMissAtLevelOneKeepsLevelOne() {
        var osu = Started();
        Input.touches = new Touch[1];
        // A touch at (-100, -100) should hit no element, and the miss must not lower level 1.
        Input.mousePosition = new Vector3(-100, -100, 0);
        Host.Frame();
        Assert.Equal(1, osu.currentLevel);
    }

    [Fact]
    public void TimerDrainsFasterWithTheLevel() {
        var osu = Started();
        osu.currentLevel = 4;
        osu.currentTimer = 1f;
        Host.Run(1f);
        // At level 4 one second should take 1/11 off the timer, checked to two decimals.
        Assert.Equal(1f - 1f / 11f, osu.currentTimer, 2);
    }

    [Fact]
    public void AnUntouchedElementFadesOutWhenItsLifeRunsOutHidesTheTutorialAndTheNextComes() {
        var osu = Started();
        var first = osu.elements[0];
        Assert.True(osu.tutorialObject.activeSelf);
        Host.Run(0.3f + 10f);
        Assert.Equal(OsuElementState.S3_Destroy, first.state);
        Assert.False(first.isSuccess);
        Assert.False(osu.tutorialObject.activeSelf);
        Host.Run(0.4f);
        Assert.DoesNotContain(first, osu.elements);
        Assert.Single(osu.elements);
    }
}
