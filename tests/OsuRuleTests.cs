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

    static void Miss() {
        Input.touches = new Touch[1];
        Input.mousePosition = new Vector3(-100, -100, 0);
        Host.Frame();
        Input.touches = new Touch[0];
    }

    [Fact]
    public void LevelRisesAtItsCountButNeverToTheLastReward() {
        var osu = Started();
        osu.currentElements = 1;
        Assert.Equal(1, osu.currentLevel);
        osu.currentElements = 2;
        Assert.Equal(2, osu.currentLevel);
        Assert.Equal("+ 6", osu.currentRewardLabelUI.text);
        osu.currentLevel = 4;
        osu.currentElements = 4;
        Assert.Equal(4, osu.currentLevel);
        osu.currentLevel = 3;
        int crystals = PlayerPrefs.GetInt("CustomCurrency");
        osu.currentElements = 4;
        Assert.Equal(4, osu.currentLevel);
        Assert.Equal(crystals, PlayerPrefs.GetInt("CustomCurrency"));
    }

    [Fact]
    public void AMissDropsProgressFirstThenALevelButNotBelowOneAtMostOncePerFailTime() {
        var osu = Started();
        osu.currentLevel = 2;
        osu.currentElements = 1;
        Miss();
        Assert.Equal((2, 0), (osu.currentLevel, osu.currentElements));
        Miss();
        Assert.Equal(2, osu.currentLevel);
        Host.Run(1f);
        Miss();
        Assert.Equal(1, osu.currentLevel);
        Host.Run(1f);
        Miss();
        Assert.Equal(1, osu.currentLevel);
    }

    [Fact]
    public void TimerDrainsFasterWithTheLevelAndDropsProgressWhenItRunsOut() {
        var osu = Started();
        osu.currentLevel = 4;
        osu.currentTimer = 1f;
        Host.Run(1f);
        Assert.Equal(1f - 1f / 11f, osu.currentTimer, 2);
        osu.currentElements = 2;
        Host.Run(10.1f);
        Assert.Equal((4, 0), (osu.currentLevel, osu.currentElements));
        Assert.Equal(1f, osu.currentTimer, 1);
    }

    [Fact]
    public void AnUntouchedElementFadesOutWhenItsLifeRunsOutAndTheNextComes() {
        PlayerPrefs.SetInt("OsuGameWasTutorialShow", 1);
        var osu = Scenes.Osu();
        PlayerPrefs.SetInt("OsuGameWasTutorialShow", 1);
        Scene.Load();
        osu.BtnGame();
        Host.Run(0.6f);
        var first = osu.elements[0];
        Host.Run(0.3f + 3f);
        Assert.Equal(OsuElementState.S3_Destroy, first.state);
        Assert.False(first.isSuccess);
        Host.Run(0.4f);
        Assert.DoesNotContain(first, osu.elements);
        Assert.Single(osu.elements);
        Assert.False(osu.tutorialObject.activeSelf);
    }
}
