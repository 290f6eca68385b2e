/*
 * Runs each example job with the console captured and checks pieces of what it printed, so every
 * test passes or fails on exact text produced through the game's code. Run swaps Console.Out for a
 * StringWriter, calls the job, restores the old writer and masks clock times, and each test then
 * searches that text with Contains or EndsWith. The tests share process-wide state, such as the
 * console, environment variables and static engine classes, so the assembly turns off parallel
 * runs. The last test builds the webcam scene itself instead of going through a job.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job: the example's run, through the game's own code, and what it printed.</summary>
public class JobTests {
    /// <summary>The printed output, with the time left on cooldown labels read off the clock as hh:mm:ss.</summary>
    public static string Run(Action job) {
        var output = new StringWriter();
        // Kept so the runner's own console comes back afterwards.
        var console = Console.Out;
        Console.SetOut(output);
        // The finally restores the console even when the job throws, so a failing job does not
        // swallow the output of later tests.
        try { job(); } finally { Console.SetOut(console); }
        // Any run of three two-digit groups is masked, so a cooldown label such as 23:59:58 reads
        // hh:mm:ss and the asserts do not depend on the seconds that tick during a run.
        return Regex.Replace(output.ToString(), @"\d\d:\d\d:\d\d", "hh:mm:ss");
    }

    [Fact]
    public void TowerRoundPaysBlocksLosesOnDeathAndWinsOnTheLastBlock() {
        var o = Run(Jobs.Helix);
        // Contains only needs this text somewhere in the output, so other lines may come before or
        // after it.
        Assert.Contains("3 passed, angle 151, coins 18, bar 0.21", o);
        Assert.Contains("lost: lose window True, '21% Completed'", o);
        Assert.Contains("won: win window True, 'Level  1  passed', crystals 1", o);
        Assert.Contains("> level 2 (2 -> 3), tower of 16 blocks, 10 built, 0 passed, angle 0, coins 102, bar 0.00, saved level 2", o);
    }

    [Fact]
    public void SecondChanceIsOfferedOnceAndRunsThroughARewardedVideo() {
        var o = Run(Jobs.HelixSecondChance);
        Assert.Contains("second chance offered True", o);
        Assert.Contains("Firebase event HelixGame HelixGame_SecondChance_Level=3 HelixGame_SecondChance_FloorsWasPassed=9", o);
        // The timer shows hh:mm:ss because Run masks every clock time, whatever time was left.
        Assert.Contains("tapped: playing True, lose window False, death parts left in that block 0, ball rising True, offer available False, timer hh:mm:ss", o);
        Assert.Contains("second loss this round: lose window True, second chance offered False", o);
        // The third check expects no offer on a later loss either, as long as the cooldown has not
        // run out.
        Assert.Contains("within the cooldown: lose window True, second chance offered False", o);
    }

    [Fact]
    public void BallLookComesFromThePreparedBallsAndTheMaker() {
        var o = Run(Jobs.HelixBall);
        Assert.Contains("BtnOpenSelect: playing False, ball select True, prepared balls shown True", o);
        Assert.Contains("ball: model Cube, material Glossy (Instance), colour RGBA(1, 0.5, 0, 1), texture none, items on the sphere 0, playing True", o);
        Assert.Contains("material LizunWhite_2 (Instance), colour RGBA(0, 1, 0, 1), texture none, items on the sphere 3", o);
        Assert.Contains("material LizunWhite_0 (Instance), colour RGBA(1, 1, 1, 1), texture Gradient_1, items on the sphere 3", o);
        Assert.Contains("CloseMakeAndSelect: playing True, make containers False", o);
    }

    [Fact]
    public void MusicTurnsOffAndOnAndIsKept() {
        var o = Run(Jobs.HelixMusic);
        Assert.Contains("music on False, playing False, HelixGame_IsMusicOn 0, tab look off", o);
        // EndsWith on the trimmed text requires this to be the very last line printed; Trim drops
        // the final line break.
        Assert.EndsWith("music on True, playing True, HelixGame_IsMusicOn 1, tab look on", o.Trim());
    }

    [Fact]
    public void BallTakesTheCrystal() {
        var o = Run(Jobs.HelixCrystal);
        Assert.Contains("crystal spawned: True, on a death part False", o);
        Assert.Contains("the ball took it: crystals 1, crystals left in the tower 0", o);
    }

    [Fact]
    public void DebugSetsTheLevel() {
        var o = Run(Jobs.HelixDebugLevel);
        Assert.Contains("SetCurrentLevel 7: saved level 7", o);
        Assert.Contains("shown: level label 7", o);
    }

    [Fact]
    public void TracedElementsPayLevelUpAndMissesDropProgress() {
        var o = Run(Jobs.Osu);
        Assert.Contains("slime materials LizunWhite_1 (Instance), OsuMat, coin volume 0.3, prefabs loaded 100", o);
        Assert.Contains("tutorial element first: tutorial True, OsuGameWasTutorialShow 1", o);
        Assert.Contains("traced, paid after the pass effect's tween: level 1, elements 1, reward '+ 5', coins 5", o);
        Assert.Contains("second element traced, level up: level 2, elements 0, reward '+ 6', coins 10", o);
        Assert.Contains("the timer ran out after 11.4 s: level 2, elements 0", o);
        Assert.Contains("a touch far from every point: level 2, elements 0", o);
        Assert.Contains("another at once (failTimer): level 2", o);
        Assert.Contains("another a second later: level 1", o);
        Assert.Contains("BtnGame again: started False, texture cleared True, alpha 0, coin volume 1, widget False", o);
    }

    [Fact]
    public void RouletteGivesAFreeSpinThenVideoSpinsThenCrystalSpins() {
        var o = Run(Jobs.Roulette);
        Assert.Contains("Firebase event RouletteFree", o);
        // The empty timer at the end contrasts with the masked one here: a Free state that is
        // available shows no time at all.
        Assert.Contains("state Video, available False, timer 'hh:mm:ss', buttons free False video True crystals False, roulette coins 2, kept 2, coins 20, crystals 0, videos 0", o);
        Assert.Contains("state Crystals, available False, timer 'hh:mm:ss', buttons free False video False crystals True, roulette coins 0, kept 0, coins 70, crystals 0, videos 2", o);
        Assert.Contains("tapped: spinning False, deny sound True", o);
        Assert.Contains("tapped: spinning True, crystals 7", o);
        Assert.Contains("Firebase event RouletteCrystals", o);
        Assert.EndsWith("state Free, available True, timer '', buttons free True video False crystals False, roulette coins 3, kept 3, coins 140, crystals 7, videos 2", o.Trim());
    }

    [Fact]
    public void LockedItemsAreBoughtOrUnlockedByAVideo() {
        var o = Run(Jobs.Lock);
        // Each \n must sit exactly between two printed lines, with '> ' opening the second, so
        // these checks also pin the order of the lines.
        Assert.Contains("yes with 50 coins: deny sound True\n> ShopItem: available False, lockitem_1 0, price label '100' shown True, lock UI simple False shop True, coins 50", o);
        Assert.Contains("yes with 150 coins:\n> ShopItem: available True, lockitem_1 1, price label '100' shown True, lock UI simple False shop False, coins 50", o);
        Assert.Contains("disabled and enabled:\n> ShopItem: available True, lockitem_1 1", o);
        Assert.Contains("SimpleItem: available False, lockitem_2 0, price label '' shown False, lock UI simple True", o);
        Assert.EndsWith("SimpleItem: available True, lockitem_2 1, price label '' shown False, lock UI simple False shop False, coins 50", o.Trim());
    }

    [Fact]
    public void LanguageFollowsTheDevice() {
        // Both values are kept so the finally can put the process environment back for the tests
        // that follow.
        string all = Environment.GetEnvironmentVariable("LC_ALL"), lang = Environment.GetEnvironmentVariable("LANG");
        try {
            // LC_ALL is cleared because the stub's systemLanguage reads it first and falls back to
            // LANG only when it is null or empty; a set LC_ALL would hide LANG.
            Environment.SetEnvironmentVariable("LC_ALL", null);
            Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
            Assert.Contains("device language English: sprite Title_en, label 'Play'", Run(Jobs.Language));
            // ru_RU.UTF-8 starts with "ru", so the stub reports Russian; en_US.UTF-8 above gives
            // English.
            Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
            var o = Run(Jobs.Language);
            Assert.Contains("device language Russian: sprite Title_ru, label 'Играть'", o);
            // In the same Russian run, the job's IsDebugInverseLanguages step is expected to show
            // the English sprite and label.
            Assert.Contains("IsDebugInverseLanguages: sprite Title_en, label 'Play'", o);
        } finally {
            // Environment variables belong to the whole process, so leaving LANG as ru_RU.UTF-8
            // would change every later language check.
            Environment.SetEnvironmentVariable("LC_ALL", all);
            Environment.SetEnvironmentVariable("LANG", lang);
        }
    }

    [Fact]
    public void GiftPastItsDateGivesNothing() {
        var o = Run(Jobs.Gift);
        Assert.Contains("Gift_NewYear 1: controller there after Start False, instance False", o);
        Assert.Contains("tapped take: coins 0, crystals 0, Gift_NewYear 1, take collider True", o);
        Assert.Contains("Gift_NewYear 0: controller there after Start False", o);
    }

    [Fact]
    public void SoundsPlayLoopAndStop() {
        var o = Run(Jobs.Sound);
        Assert.Contains("PlaySound Click: children OneShot, Loop, OneShotObject_Click", o);
        // The trailing \n proves no third child follows Loop, so the one-shot object is gone once
        // the clip has played.
        Assert.Contains("after the clip's 0.5 s: children OneShot, Loop\n", o);
        Assert.Contains("loops: main loop Music playing True loop True, children OneShot, Loop, LoopSoundObject_rain", o);
        Assert.Contains("Rain on the playing main loop: main loop Music playing True", o);
        Assert.Contains("main volume 0.5 pitch 1.2 mute True, rain volume 0.5 mute False", o);
        Assert.Contains("delayed loop of 1 s, after 0.5 s: main loop none playing False", o);
        Assert.Contains("after 1.1 s: main loop Music playing True", o);
        Assert.Contains("a delayed loop stopped before its delay: main loop none playing False", o);
        // The "Warning: " prefix is what the stub's LogWarning puts before the message.
        Assert.Contains("Warning: Can't find audioclip with name : Thunder", o);
    }

    [Fact]
    public void ToastFadesAndIsDestroyed() {
        var o = Run(Jobs.Toast);
        Assert.Contains("'Photo saved' after 0.4 s: alpha 0.60, there True", o);
        Assert.Contains("'Photo saved' after 1.2 s: alpha -0.00, there False", o);
    }

    [Fact]
    public void ScreenshotHidesTheUIAndReadsTheScreen() {
        var o = Run(Jobs.Screenshot);
        // The middle line comes from the texture read; the check requires it to fall between the
        // hiding and the showing, so the UI is hidden only around the read.
        Assert.Contains("switchable UI shown False; the frame ends:\nTexture2D.ReadPixels: 1080x1920 of the screen read into a 1080x1920 texture\n> after the read: switchable UI shown True", o);
    }

    [Fact]
    public void SavedSlimesAreListedReplayedAndSold() {
        var o = Run(Jobs.Slimes);
        Assert.Contains("the scene restarted, listed again:\n>   entry 0: texture Texture_0, colour RGBA(0, 0, 1, 1), gradient none, items Heart", o);
        Assert.Contains(">   entry 1: texture Texture_1, colour RGBA(1, 1, 1, 1), gradient Gradient_0, items none", o);
        Assert.Contains("replayed entry 0 in M0: main game True, material LizunWhite_0 (Instance), colour RGBA(0, 0, 1, 1), 2D items 5, spring 20", o);
        Assert.Contains("replayed entry 1 in M1: tower ball material LizunWhite_1 (Instance), texture Gradient_0", o);
        Assert.Contains("sold: coins 100, UserSlime_1 0", o);
        Assert.Contains("gradient Gradient_0, items none, alpha 0.00, enabled False", o);
        Assert.Contains("sold entry: sell window False, main game material LizunWhite_0 (Instance)", o);
        // Entry 0 is followed directly by entry 2 here, so after the sale entry 1 is no longer
        // listed.
        Assert.EndsWith("restarted again:\n>   entry 0: texture Texture_0, colour RGBA(0, 0, 1, 1), gradient none, items Heart, alpha 1.00, enabled True\n"
            + ">   entry 2: texture Texture_2, colour RGBA(1, 0, 0, 1), gradient none, items none, alpha 1.00, enabled True", o.Trim());
    }

    [Fact]
    public void WebcamPlaysSwitchesAndStops() {
        var o = Run(Jobs.Webcam);
        Assert.Contains("allowed when asked: camera Back Camera, playing True, on the material True, flip Nothing", o);
        Assert.Contains("SwitchModeCamera: camera Front Camera, playing True, on the material True, flip Horizontally", o);
        Assert.Contains("disabled: camera Back Camera, playing False", o);
        Assert.Contains("enabled: camera Back Camera, playing True", o);
        Assert.Contains("denied when asked: camera none, playing False", o);
    }

    [Fact]
    public void WebcamWithOneCameraDoesNotSwitch() {
        var handler = Scenes.Webcam();
        // The device list is replaced after the scene is built but before Scene.Load runs, so the
        // only camera there is this one.
        Host.cameras = new[] { new WebCamDevice { name = "Only Camera" } };
        Scene.Load();
        // The stub's HasUserAuthorization holds only when Host.cameraPermission is set and the
        // frame number has moved past the frame of the request, so a request made during Load
        // counts only after a frame has passed.
        Host.Frame();
        var texture = handler.GetComponent<UITexture>();
        // With a single device, switching is expected to keep the same camera playing and leave
        // the image unflipped.
        handler.SwitchModeCamera();
        var camera = (WebCamTexture)texture.mainTexture;
        Assert.Equal("Only Camera", camera.deviceName);
        Assert.True(camera.isPlaying);
        Assert.Equal(UIBasicSprite.Flip.Nothing, texture.flip);
    }
}
