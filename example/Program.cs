// The example program: does the engine's part for each job (scene, frames, taps, touches, collisions) and
// prints what the game's own code produced. Usage: dotnet run --project example -- <job>
using System;
using System.Linq;
using Pet;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Runs exactly one job, chosen by its command-line name, and uses the exit code to report success
/// (0) or a usage error (2).
/// </summary>
public static class Program {
    public static int Main(string[] args) {
        // Reflection builds the job table. Private helpers are left out because GetMethods returns
        // only public methods, and Name is left out because it takes a parameter. The inherited
        // object methods are left out because none of them is parameterless and void. Each key is
        // the kebab-case form from Jobs.Name, so "HelixBall" becomes "helix-ball". Two methods
        // with the same key would make ToDictionary throw.
        var jobs = typeof(Jobs).GetMethods().Where(m => m.GetParameters().Length == 0 && m.ReturnType == typeof(void)).ToDictionary(m => Jobs.Name(m.Name), m => m);
        // Anything other than exactly one known job name prints every key and returns 2 without
        // running anything.
        if (args.Length != 1 || !jobs.ContainsKey(args[0])) {
            Console.WriteLine("usage: dotnet run --project example -- <job>\njobs: " + string.Join(" ", jobs.Keys));
            return 2;
        }
        // Both arguments are null because the jobs are static and take no parameters. An exception
        // thrown inside a job reaches Main wrapped in a TargetInvocationException.
        jobs[args[0]].Invoke(null, null);
        return 0;
    }
}

/// <summary>
/// Each public parameterless method is one scenario. It builds its scene through Scene or Scenes,
/// drives it through Host and TowerHost, and prints what the game code did with Say.
/// </summary>
public static class Jobs {
    /// <summary>HelixSecondChance is run as helix-second-chance.</summary>
    public static string Name(string method) => string.Concat(method.Select((c, i) => char.IsUpper(c) && i > 0 ? "-" + char.ToLower(c) : char.ToLower(c).ToString()));

    /// <summary>
    /// Every printed result starts with "&gt; ", which sets it apart from the usage text.
    /// </summary>
    static void Say(string line) => Console.WriteLine("> " + line);
    /// <summary>
    /// Coins and Crystals read the saved PlayerPrefs values, not any in-memory field, so they show
    /// 0 until the game writes the key.
    /// </summary>
    static int Coins => PlayerPrefs.GetInt("Coins");
    static int Crystals => PlayerPrefs.GetInt("CustomCurrency");

    /// <summary>
    /// One status line for the tower. The angle is the y Euler angle with no decimals, and the bar
    /// is fillAmount to two decimals. The saved HelixGame_CurrentLevel is printed beside
    /// currentLevel so the two can be compared after a win or a reset.
    /// </summary>
    static void Tower(HelixGame h) => Say($"level {h.currentLevel} ({h.labelCurLevel.text} -> {h.labelNextLevel.text}), tower of {h.maxBlockInTower} blocks, {h.howManyBlockWasCreated} built, "
        + $"{h.blocksWasPassed} passed, angle {h.rotateObject.rotation.eulerAngles.y:0}, coins {Coins}, bar {h.progressBar.fillAmount:0.00}, saved level {PlayerPrefs.GetInt("HelixGame_CurrentLevel")}, "
        + $"interstitials {AdMob.Instance.interstitials}");

    /// <summary>
    /// Lost and Won only check whether the lose or win window is active. The jobs pass them as the
    /// stop conditions for TowerHost.Play.
    /// </summary>
    static bool Lost(HelixGame h) => h.gameOverWindowLose.activeSelf;
    static bool Won(HelixGame h) => h.gameOverWindowWin.activeSelf;

    /// <summary>
    /// One full round and then the next: a drag, a forced loss, BtnReset, a forced win, and
    /// ResetGameAfterWin.
    /// </summary>
    public static void Helix() {
        // Level 1 with random seed 3; Scene.Tower saves the level before the scene wakes.
        var h = Scene.Tower(1, 3);
        Scene.Load();
        Tower(h);
        // Part 3 of the first block goes to TowerHost.Steer before each of five frames, so the
        // drag builds up over five frames instead of one.
        for (int i = 0; i < 5; i++) { TowerHost.Steer(h.blocks[0].partsInBlock[3]); Host.Frame(); }
        Say($"a one-finger drag turned the tower to {h.rotateObject.rotation.eulerAngles.y:0}");
        // The part chooser returns null until two blocks have been passed, then TowerHost.Death of
        // the current block. Play stops as soon as either end window is active.
        TowerHost.Play(b => h.blocksWasPassed >= 2 ? TowerHost.Death(b) : null, () => Lost(h) || Won(h));
        Tower(h);
        Say($"lost: lose window {Lost(h)}, '{h.percentLabel.text}', second chance offered {h.secondChanceWindow.activeSelf}");
        // BtnReset runs straight after the loss. The status line that follows shows what the reset
        // changed before the winning play.
        h.BtnReset();
        Say("BtnReset:");
        Tower(h);
        // TowerHost.LastBlock is the chooser, so this play runs until the win window (or the lose
        // window) opens.
        TowerHost.Play(TowerHost.LastBlock, () => Lost(h) || Won(h));
        Say($"won: win window {Won(h)}, '{h.winLabel.text}', crystals {Crystals}");
        Tower(h);
        // ResetGameAfterWin starts the next round. The last status line shows the level and saved
        // level it left behind.
        h.ResetGameAfterWin();
        Say("ResetGameAfterWin, the next round:");
        Tower(h);
    }

    /// <summary>
    /// A second chance is taken once, refused within the same round, and checked again in the next
    /// round while its cooldown still runs.
    /// </summary>
    public static void HelixSecondChance() {
        // Level 3 with seed 2.
        var h = Scene.Tower(3, 2);
        Scene.Load();
        Tower(h);
        // This chooser hands nothing over for the first five passed blocks and a death part from
        // the sixth block on. It is reused after BtnReset so the next round loses the same way.
        Func<HelixBlock, HelixPart> late = b => h.blocksWasPassed > 5 ? TowerHost.Death(b) : null;
        TowerHost.Play(late, () => Lost(h));
        Say($"lost after {h.blocksWasPassed} blocks: '{h.percentLabel.text}', second chance offered {h.secondChanceWindow.activeSelf}");
        var tbi = h.helixSecondChanceTBI;
        // The tap reaches the time-based item as an "OnClick" message, the same way the jobs tap
        // the roulette item.
        tbi.SendMessage("OnClick");
        Say($"tapped: playing {h.isStarted}, lose window {Lost(h)}, death parts left in that block {h.loseBlock.partsInBlock.Count(p => p.isDeath)}, "
            + $"ball rising {h.ball.rb.velocity.y > 0}, offer available {tbi.available}, timer {tbi.timerLabel.text}");
        // The count is taken before play resumes. The stop condition then needs two more passed
        // blocks (more than passed + 1), or a win.
        int passed = h.blocksWasPassed;
        TowerHost.Play(b => null, () => h.blocksWasPassed > passed + 1 || Won(h));
        Say($"play went on: {h.blocksWasPassed} blocks passed");
        // Every block's death part is chosen, forcing a second loss in the same round to see
        // whether the offer appears again.
        TowerHost.Play(TowerHost.Death, () => Lost(h) || Won(h));
        Say($"second loss this round: lose window {Lost(h)}, second chance offered {h.secondChanceWindow.activeSelf}");
        // The cooldownSeconds of 300 set in Scene.Tower has not elapsed by the next round, so this
        // loss falls within it. The line printed afterwards shows the timer label.
        h.BtnReset();
        TowerHost.Play(late, () => Lost(h) || Won(h));
        Say($"next round, lost after {h.blocksWasPassed} blocks within the cooldown: lose window {Lost(h)}, second chance offered {h.secondChanceWindow.activeSelf}, timer {tbi.timerLabel.text}");
    }

    /// <summary>
    /// Changes the tower ball three ways: a prepared ball from the selection, then each saved maker
    /// slime replayed onto it.
    /// </summary>
    public static void HelixBall() {
        var h = Scene.Tower();
        Scene.Load();
        var ball = h.ball;
        // show reads the model, material and texture now on the ball's renderer, and sums the
        // children of all pointsOnSphere to count items placed on it.
        Action show = () => Say($"ball: model {ball.mr.name}, material {ball.mr.material.name}, colour {ball.mr.material.color}, texture {ball.mr.material.mainTexture?.name ?? "none"}, "
            + $"items on the sphere {h.pointsOnSphere.Sum(p => p.childCount)}, playing {h.isStarted}");
        show();
        h.BtnOpenSelect();
        Say($"BtnOpenSelect: playing {h.isStarted}, ball select {h.ballSelect.activeSelf}, prepared balls shown {BroSelect.Instance.helixBallsSelect.activeSelf}");
        // Scene.MainGame builds two prepared balls, and index 1 is passed here.
        BroSelect.Instance.SelectHelixBall(1);
        show();
        h.OpenMaker();
        Say($"OpenMaker: make containers {h.makeContainers[0].activeSelf}");
        var maker = SlimeMaker.Instance;
        // The mode is set before saving, and the loop below reads the entries from
        // h.fh_userSlimesParent.
        maker.SetMakeMode(MakeMode.M1_HelixBall);
        maker.SaveSlime(2, 1, 1, 0);
        // The second argument is S2_colors.Length + 1, which is 4 with the three colours MainGame
        // sets, and the third is 100.
        maker.SaveSlime(0, maker.S2_colors.Length + 1, 100, 0);
        // Each entry is replayed and given one frame before show reads the ball.
        foreach (var entry in h.fh_userSlimesParent.Entries()) {
            entry.LoadSlime();
            Host.Frame();
            show();
        }
        // The maker is opened again right before CloseMakeAndSelect, so the close starts from an
        // open maker.
        h.OpenMaker();
        h.CloseMakeAndSelect();
        Say($"CloseMakeAndSelect: playing {h.isStarted}, make containers {h.makeContainers[0].activeSelf}");
    }

    /// <summary>
    /// Gives the UserSlime of each direct child, in child order. A child without one yields null in
    /// its slot.
    /// </summary>
    static UserSlime[] Entries(this Transform t) => Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<UserSlime>()).ToArray();

    /// <summary>
    /// Toggles the music twice from its default. show reads HelixGame_IsMusicOn with a default of
    /// 1, so an unsaved key prints as 1.
    /// </summary>
    public static void HelixMusic() {
        var h = Scene.Tower();
        Scene.Load();
        var tab = h.btnMusic.GetComponent<Tab>();
        Action show = () => Say($"music on {h.musicAudioSource.gameObject.activeSelf}, playing {h.musicAudioSource.isPlaying}, HelixGame_IsMusicOn {PlayerPrefs.GetInt("HelixGame_IsMusicOn", 1)}, tab look {(tab.onLook.activeSelf ? "on" : "off")}");
        show();
        h.BtnMusic();
        show();
        h.BtnMusic();
        show();
    }

    /// <summary>
    /// Level 5 with seed 1. The block number printed is maxBlockInTower minus
    /// numberFromTheEnd_BlockWithCrystal.
    /// </summary>
    public static void HelixCrystal() {
        var h = Scene.Tower(5, 1);
        Scene.Load();
        Say($"level {h.currentLevel}: crystal in this level {h.isNeedCrystalInThisLevel}, on block {h.maxBlockInTower - h.numberFromTheEnd_BlockWithCrystal} of {h.maxBlockInTower}, crystals {Crystals}");
        // Picks the first part whose crystal point has a child, or null when the block holds no
        // crystal.
        Func<HelixBlock, HelixPart> crystal = b => b.partsInBlock.FirstOrDefault(p => p.pointForCrystal.childCount > 0);
        // The first play stops once a crystal has spawned and a BoxCollider is found. Only active
        // objects are found, and the crystal prefab's own collider sits under the inactive asset
        // root, so a nonzero count means a spawned clone exists.
        TowerHost.Play(crystal, () => h.isWasCrystalSpawn && Object.FindObjectsOfType<BoxCollider>().Length > 0);
        Say($"crystal spawned: {h.isWasCrystalSpawn}, on a death part {h.blocks.SelectMany(b => b.partsInBlock).Any(p => p.isDeath && p.pointForCrystal.childCount > 0)}");
        // The second play stops on a crystal being paid, or on an end window. One more frame runs
        // before the remaining crystal colliders are counted.
        TowerHost.Play(crystal, () => Crystals > 0 || Lost(h) || Won(h));
        Host.Frame();
        Say($"the ball took it: crystals {Crystals}, crystals left in the tower {Object.FindObjectsOfType<BoxCollider>().Length}");
    }

    /// <summary>
    /// The debug component is added before Scene.Load, so its level value is already set when the
    /// scene wakes it with everything else.
    /// </summary>
    public static void HelixDebugLevel() {
        var h = Scene.Tower();
        var debug = h.gameObject.AddComponent<HelixGameDebug>();
        debug.value_SetCurrentLevel = 7;
        Scene.Load();
        // SetCurrentLevel alone only changes what is saved and the win label. ResetGameAfterWin is
        // what makes the tower show it.
        debug.SetCurrentLevel();
        Say($"SetCurrentLevel 7: saved level {PlayerPrefs.GetInt("HelixGame_CurrentLevel")}, '{h.winLabel.text}'");
        h.ResetGameAfterWin();
        Say($"shown: level label {h.labelCurLevel.text}, tower of {h.maxBlockInTower} blocks");
    }

    /// <summary>
    /// Puts one touch on screen for exactly one frame. The point is in osuTex pixels and is scaled
    /// to screen pixels: with the 512-pixel texture, x = 256 becomes Screen.width / 2. The touch
    /// array is emptied afterwards so the next frame sees no touch.
    /// </summary>
    static void Touch(OsuController osu, Vector3 point) {
        Input.touches = new Touch[1];
        Input.mousePosition = new Vector3(point.x / osu.osuTex.width * Screen.width, point.y / osu.osuTex.height * Screen.height);
        Host.Frame();
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Touches the first element's points in order, one frame each. The 0.6 s run after the last
    /// point covers the pass effect's 0.5 s position tween set in Scenes.Osu.
    /// </summary>
    static void Trace(OsuController osu, bool print = false) {
        var e = osu.elements[0];
        for (int i = 0; i < e.points.Length; i++) {
            Touch(osu, e.points[i]);
            if (print) Say($"point {i} at {e.points[i]} passed {e.pointsIsPassed[i]}");
        }
        Host.Run(0.6f);
    }

    /// <summary>
    /// One line with the tracing game's level, element count, reward label, coins, count bar and
    /// timer.
    /// </summary>
    static void Progress(OsuController osu, string what) => Say($"{what}: level {osu.currentLevel}, elements {osu.currentElements}, reward '{osu.currentRewardLabelUI.text}', coins {Coins}, "
        + $"bar {osu.bar_CountElementsUI.fillAmount:0.00}, timer {osu.currentTimer:0.00}");

    /// <summary>
    /// A tracing session from start to stop: the tutorial element, level-ups, the timer running
    /// out, misses, and then no input at all.
    /// </summary>
    public static void Osu() {
        var osu = Scenes.Osu();
        Scene.Load();
        osu.BtnGame();
        var coin = SwimmingObjectsController.Instance.coinSound;
        Say($"BtnGame: started {osu.isStarted}, slime materials {string.Join(", ", MeshDeformer.Instance.GetComponent<SkinnedMeshRenderer>().materials.Select(m => m.name))}, "
            + $"coin volume {coin.volume}, prefabs loaded {osu.osuElementsPrefabs.Count(p => p != null)}");
        // After 0.6 s the first element is checked, along with the tutorial object and
        // OsuGameWasTutorialShow.
        Host.Run(0.6f);
        var e = osu.elements[0];
        Say($"tutorial element first: tutorial {osu.tutorialObject.activeSelf}, OsuGameWasTutorialShow {PlayerPrefs.GetInt("OsuGameWasTutorialShow")}, alpha {osu.osuMat.color.a:0.00}, state {e.state}");
        Host.Run(0.2f);
        Say($"faded in: alpha {osu.osuMat.color.a:0.00}, state {e.state}");
        // Only this trace prints each point, with whether it was marked passed.
        Trace(osu, true);
        Progress(osu, "traced, paid after the pass effect's tween");
        Host.Run(0.6f);
        Trace(osu);
        Progress(osu, "second element traced, level up");
        Host.Run(0.6f);
        Trace(osu);
        Progress(osu, "one element at level 2");
        float waited = 0;
        // Frames run until no elements are left, or until 30 s of Time.deltaTime have added up, so
        // a timer that never ends cannot hang the job. Scenes.Osu sets maxTimer to 1.
        while (osu.currentElements > 0 && waited < 30) { Host.Frame(); waited += Time.deltaTime; }
        Progress(osu, $"the timer ran out after {waited:0.0} s");
        while (osu.elements.Count == 0 || osu.elements[0].state == OsuElementState.S3_Destroy) Host.Frame();
        Trace(osu);
        Progress(osu, "one more element");
        // The point (-100, -100) lies off the texture, so it maps to a negative screen position
        // away from every element point.
        Touch(osu, new Vector3(-100, -100, 0));
        Progress(osu, "a touch far from every point");
        Touch(osu, new Vector3(-100, -100, 0));
        Progress(osu, "another at once (failTimer)");
        // The third miss comes a second after the second, so it lands outside whatever the first
        // two misses started.
        Host.Run(1f);
        Touch(osu, new Vector3(-100, -100, 0));
        Progress(osu, "another a second later");
        Host.Run(3.5f);
        Say($"left untouched: elements on screen {osu.elements.Count}, state {osu.elements.FirstOrDefault()?.state}");
        // A second BtnGame stops the game. The checks cover the texture being fully transparent,
        // the material alpha, the coin volume and the widget.
        osu.BtnGame();
        Say($"BtnGame again: started {osu.isStarted}, texture cleared {osu.osuTex.GetPixels().All(c => c.a == 0)}, alpha {osu.osuMat.color.a}, coin volume {coin.volume}, widget {osu.gameWidgetUI.activeSelf}");
    }

    /// <summary>
    /// Taps the roulette item until it refuses, pays with crystals, then moves its saved time back
    /// by one cooldown.
    /// </summary>
    public static void Roulette() {
        var item = Scenes.Roulette();
        var wheel = item.rouletteScript;
        Scene.Load();
        // The timebaseditem_1_video_shown key is read with a default of -1, so "kept -1" means the
        // key was never saved.
        Action show = () => Say($"state {item.state}, available {item.available}, timer '{item.timerLabel.text}', buttons free {item.freeButton.activeSelf} video {item.videoButton.activeSelf} "
            + $"crystals {item.crystalsButton.activeSelf}, roulette coins {wheel.coins}, kept {PlayerPrefs.GetInt("timebaseditem_1_video_shown", -1)}, coins {Coins}, crystals {Crystals}, videos {AdMob.Instance.rewardedVideos}");
        show();
        // Four taps, each followed by 3.1 s so a spin can finish before show reads the state.
        for (int spin = 0; spin < 4; spin++) {
            item.SendMessage("OnClick");
            Say($"tapped: spinning {wheel.isSpinning}, deny sound {RewardedVideoController.Instance.denySound.isPlaying}");
            Host.Run(3.1f);
            show();
        }
        // Twelve crystals is enough for the crystalPrice of 5 set in Scenes.Roulette.
        PlayerPrefs.SetInt("CustomCurrency", 12);
        Say("crystals set to 12");
        item.SendMessage("OnClick");
        Say($"tapped: spinning {wheel.isSpinning}, crystals {Crystals}");
        Host.Run(3.1f);
        show();
        // The saved time for item 1 is moved back by cooldownSeconds. One frame then lets the item
        // notice before show runs.
        PlayerPrefs.SetInt("timebaseditem_1_time", PlayerPrefs.GetInt("timebaseditem_1_time") - item.cooldownSeconds);
        Say("a day has passed");
        Host.Frame();
        show();
    }

    /// <summary>
    /// Unlocks a shop item by paying coins, then opens a simple item through its dialog.
    /// </summary>
    public static void Lock() {
        var items = Scenes.Lock();
        Scene.Load();
        var rvc = RewardedVideoController.Instance;
        // The handler is attached to a static event, so it prints for any item that raises it.
        LockItem.OnLockItemUnlock += () => Say("OnLockItemUnlock raised");
        Action<LockItem> show = i => Say($"{i.name}: available {i.available}, lockitem_{i.itemIndex} {PlayerPrefs.GetInt("lockitem_" + i.itemIndex, 0)}, price label '{i.priceLabel.text}' "
            + $"shown {i.priceLabel.transform.parent.gameObject.activeSelf}, lock UI simple {rvc.simpleLockUI.activeSelf} shop {rvc.shopLockUI.activeSelf}, coins {Coins}");
        // Scenes.Lock returns the shop item first (index 1) and the simple item second (index 2).
        var shop = items[0];
        var simple = items[1];
        // Disabling and enabling the object makes Unity call OnDisable and OnEnable, so the item's
        // enable-time setup runs again.
        shop.gameObject.SetActive(false);
        shop.gameObject.SetActive(true);
        Say("shop item disabled and enabled:");
        show(shop);
        // 50 coins is below the price of 100 given in Scenes.Lock, so the first yes is expected to
        // play the deny sound. Another 100 brings the total to 150 for the second yes.
        rvc.AddCurrency(50);
        shop.ShowLockDialog();
        Say($"shop item tapped: shop dialog {rvc.shopLockDialog.activeSelf}");
        rvc.LockDialogYes();
        Say($"yes with 50 coins: deny sound {rvc.denySound.isPlaying}");
        show(shop);
        rvc.AddCurrency(100);
        shop.ShowLockDialog();
        rvc.LockDialogYes();
        Say("yes with 150 coins:");
        show(shop);
        shop.gameObject.SetActive(false);
        shop.gameObject.SetActive(true);
        Say("disabled and enabled:");
        show(shop);
        simple.gameObject.SetActive(false);
        simple.gameObject.SetActive(true);
        Say("simple item disabled and enabled:");
        show(simple);
        simple.ShowLockDialog();
        Say($"simple item tapped: simple dialog {rvc.simpleLockDialog.activeSelf}");
        rvc.LockDialogYes();
        show(simple);
    }

    /// <summary>
    /// One sprite and one label, each with an English and a Russian value. They are shown first for
    /// the device language, then with the languages swapped.
    /// </summary>
    public static void Language() {
        Scene.Begin();
        var changer = Scene.Add<LanguageChanger>("LanguageChanger");
        changer.spritesLanguageInfo = new[] { new SpriteLanguageInfo { sprite = Scene.Add<UI2DSprite>("Title"), englishSprite = Scene.Spr("Title_en"), russianSprite = Scene.Spr("Title_ru") } };
        changer.labelsLanguageInfo = new[] { new LabelLanguageInfo { label = Scene.Add<UILabel>("Play"), englishText = "Play", russianText = "Играть" } };
        Scene.Load();
        Say($"device language {Application.systemLanguage}: sprite {changer.spritesLanguageInfo[0].sprite.sprite2D.name}, label '{changer.labelsLanguageInfo[0].label.text}'");
        changer.IsDebugInverseLanguages = true;
        changer.ApplyCurrentlanguage();
        Say($"IsDebugInverseLanguages: sprite {changer.spritesLanguageInfo[0].sprite.sprite2D.name}, label '{changer.labelsLanguageInfo[0].label.text}'");
    }

    /// <summary>The gift's end date has passed: the expiry check stays in force and the run starts behind it.</summary>
    public static void Gift() {
        // The scenario runs twice, with the gift key saved as 1 and then as 0. Each pass rebuilds
        // the scene with Scene.Begin, which also clears PlayerPrefs before the key is set.
        foreach (int taken in new[] { 1, 0 }) {
            Scene.Begin();
            Scene.Services();
            PlayerPrefs.SetInt("Gift_NewYear", taken);
            var gift = Scene.Add<SimpleGift_Controller>("SimpleGift");
            gift.PPKey = "Gift_NewYear";
            gift.rewardMoney = 500;
            gift.rewardCrystals = 5;
            // The end date is given as day, month and year in a Vector3.
            gift.maxDateForGift = new Vector3(31, 12, 2019);
            gift.prefabParent = Scene.GO("GiftParent").transform;
            var pref = Scene.Add<SimpleGift_Pref>("GiftTake");
            pref.colliderTake = pref.gameObject.AddComponent<BoxCollider>();
            // AfterOpen starts inactive under the take object.
            pref.afterOpen = Scene.GO("AfterOpen", pref.transform, false);
            Scene.Load();
            // gift != null uses Unity's equality, which turns false once the controller's object
            // has been destroyed.
            Say($"gift ends {gift.maxDateForGift}, {gift.PPKey} {taken}: controller there after Start {gift != null}, instance {SimpleGift_Controller.Instance != null}");
            pref.BtnTakeGift();
            // Six seconds give the take a chance to finish before coins, crystals, the key and the
            // collider are read.
            Host.Run(6f);
            Say($"tapped take: coins {Coins}, crystals {Crystals}, {gift.PPKey} {PlayerPrefs.GetInt(gift.PPKey)}, take collider {pref.colliderTake.enabled}");
        }
    }

    /// <summary>
    /// Plays one-shot, looped, keyed, delayed and unregistered clips through SoundPlayer.
    /// </summary>
    public static void Sound() {
        Scene.Begin();
        // Three clips of 0.5 s, 30 s and 10 s are registered under "Sounds/".
        // Resources.LoadAll("Sounds") then finds them by name for the clips dictionary.
        foreach (var (name, seconds) in new[] { ("Click", 0.5f), ("Music", 30f), ("Rain", 10f) }) Host.assets["Sounds/" + name] = Scene.Clip(name, seconds);
        var player = Scene.Add<SoundPlayer>("SoundPlayer");
        // The player object gets an AudioSource of its own as well as the OneShot and Loop
        // children.
        player.gameObject.AddComponent<AudioSource>();
        player.oneShotSoundsSource = Scene.Add<AudioSource>("OneShot", player.transform);
        player.loopSoundSource = Scene.Add<AudioSource>("Loop", player.transform);
        player.sources = new[] { player.oneShotSoundsSource, player.loopSoundSource };
        Scene.Load();
        var loop = player.loopSoundSource;
        var clips = Resources.LoadAll("Sounds").Cast<AudioClip>().ToDictionary(c => c.name);
        // Lists the player's children by name, in order, so sources added or removed show up.
        Func<string> children = () => string.Join(", ", Enumerable.Range(0, player.transform.childCount).Select(i => player.transform.GetChild(i).name));
        Func<string> main = () => $"main loop {loop.clip?.name ?? "none"} playing {loop.isPlaying} loop {loop.loop}";
        // The 0.6 s run that follows is just longer than the 0.5 s Click clip.
        player.PlaySound(clips["Click"]);
        Say($"PlaySound Click: children {children()}");
        Host.Run(0.6f);
        Say($"after the clip's 0.5 s: children {children()}");
        player.PlayLoopSound(clips["Music"]);
        // Rain is started as a second loop under the key "rain" with no delay, alongside Music on
        // the main loop.
        player.PlayLoopSound(clips["Rain"], 0, "rain");
        Say($"loops: {main()}, children {children()}");
        player.PlayLoopSound(clips["Rain"]);
        Say($"Rain on the playing main loop: {main()}");
        player.SetLoopVolume(0.5f);
        player.SetLoopPitch(1.2f);
        player.MuteSounds(true);
        // The third child, after OneShot and Loop, is read as the keyed rain source.
        var rain = player.transform.GetChild(2).GetComponent<AudioSource>();
        Say($"volume 0.5, pitch 1.2, muted: main volume {loop.volume} pitch {loop.pitch} mute {loop.mute}, rain volume {rain.volume} mute {rain.mute}");
        player.StopLoopSound("rain");
        player.StopLoopSound();
        Host.Frame();
        Say($"stopped: {main()}, children {children()}");
        // With a 1 s delay, the main loop is checked at 0.5 s and again at 1.1 s, before and after
        // the delay ends.
        player.PlayLoopSound(clips["Music"], 1f);
        Host.Run(0.5f);
        Say($"delayed loop of 1 s, after 0.5 s: {main()}");
        Host.Run(0.6f);
        Say($"after 1.1 s: {main()}");
        player.StopLoopSound();
        // The loop is stopped before its 1 s delay ends. The 1.5 s run shows whether it still
        // starts.
        player.PlayLoopSound(clips["Rain"], 1f);
        player.StopLoopSound();
        Host.Run(1.5f);
        Say($"a delayed loop stopped before its delay: {main()}");
        // This clip is not registered in Host.assets, unlike the three above.
        player.PlaySound(Scene.Clip("Thunder"));
        Say($"a clip not in Resources: children {children()}");
    }

    public static void Toast() {
        Scene.Begin();
        // The label is added first and the toast is added onto the same object, so
        // GetComponent<UILabel> finds it.
        var toast = Scene.Add<UILabel>("Toast").gameObject.AddComponent<Toast>();
        toast.SetText("Photo saved");
        Scene.Load();
        var label = toast.GetComponent<UILabel>();
        for (int i = 0; i < 3; i++) {
            Host.Run(0.4f);
            // The printed time leaves out 1/30 s, taken as the frame Scene.Load ran.
            Say($"'{label.text}' after {Time.time - 1 / 30f:0.0} s: alpha {label.alpha:0.00}, there {toast != null}");
        }
    }

    public static void Screenshot() {
        Scene.Begin();
        Scene.Add<GameScript_Photo>("GameScript_Photo");
        var ui = Scene.Add<UIScript>("UIScript");
        ui.captureButton = Scene.GO("Capture");
        ui.swichableUIElements = new[] { ui.captureButton, Scene.GO("Menu") };
        Scene.Load();
        // The first line checks that every switchable element is hidden. The second checks, after
        // one more frame, that all of them are shown again.
        ui.SaveNewPhotoByIndex();
        Say($"SaveNewPhotoByIndex: switchable UI shown {ui.swichableUIElements.Any(g => g.activeSelf)}; the frame ends:");
        Host.Frame();
        Say($"after the read: switchable UI shown {ui.swichableUIElements.All(g => g.activeSelf)}");
    }

    public static void Webcam() {
        // Each pass rebuilds the scene, first with camera permission granted and then denied.
        // After the denied report nothing more is done.
        foreach (bool permission in new[] { true, false }) {
            var handler = Scenes.Webcam();
            var texture = handler.GetComponent<UITexture>();
            Host.cameraPermission = permission;
            Scene.Load();
            Host.Frame();
            Action<string> show = what => {
                // mainTexture is null here unless it is a WebCamTexture, and the ?. forms then
                // print "none" and false.
                var cam = texture.mainTexture as WebCamTexture;
                Say($"{what}: camera {cam?.deviceName ?? "none"}, playing {cam?.isPlaying ?? false}, on the material {texture.material.mainTexture == cam && cam != null}, flip {texture.flip}");
            };
            show(permission ? "allowed when asked" : "denied when asked");
            if (!permission) break;
            handler.SwitchModeCamera();
            show("SwitchModeCamera");
            handler.SwitchModeCamera();
            show("SwitchModeCamera again");
            texture.gameObject.SetActive(false);
            show("disabled");
            texture.gameObject.SetActive(true);
            show("enabled");
        }
    }

    static void List(Transform parent) {
        // The gradient name is printed only while the gradient object is active. The alpha comes
        // from the entry's UIWidget, which Scene.MainGame adds to the prefab.
        foreach (var e in parent.Entries()) Say($"  entry {e.currentIndexPP}: texture {e.spriteUI.sprite2D.name}, colour {e.spriteUI.color}, gradient {(e.gradientSpriteUI.gameObject.activeSelf ? e.gradientSpriteUI.sprite2D.name : "none")}, "
            + $"items {e.itemsUI[0].sprite2D?.name ?? "none"}, alpha {e.GetComponent<UIWidget>().alpha:0.00}, enabled {e.enabled}");
    }

    /// <summary>
    /// Saves three slimes, restarts the scene keeping PlayerPrefs, replays entries in both make
    /// modes, sells one, and restarts once more.
    /// </summary>
    public static void Slimes() {
        var h = Scene.Tower();
        Scene.Load();
        var maker = SlimeMaker.Instance;
        var parent = maker.settingsForMakeMode[0].userSlimesParent;
        maker.SetMakeMode(MakeMode.M0_JustSlime);
        // The arguments include a colour index of S2_colors.Length, a third argument of -1 and one
        // of 100, next to in-range values.
        maker.SaveSlime(0, 2, 1, 0);
        maker.SaveSlime(1, maker.S2_colors.Length, -1, 1);
        maker.SaveSlime(2, 0, 100, 0);
        Say($"three slimes made, UserSlimes_Count {PlayerPrefs.GetInt("UserSlimes_Count")}:");
        List(parent);
        // The restart keeps PlayerPrefs, so the saved slimes remain to be listed. Every reference
        // is fetched again because the old objects belong to the previous scene.
        h = Scene.Tower(1, 1, true);
        Scene.Load();
        maker = SlimeMaker.Instance;
        parent = maker.settingsForMakeMode[0].userSlimesParent;
        maker.SetMakeMode(MakeMode.M0_JustSlime);
        Say("the scene restarted, listed again:");
        List(parent);
        parent.Entries()[0].LoadSlime();
        var slime = MeshDeformer.Instance;
        var material = slime.GetComponent<SkinnedMeshRenderer>().material;
        Say($"replayed entry 0 in M0: main game {BroGame.Instance.activeGameItem.activeSelf}, material {material.name}, colour {material.color}, "
            + $"2D items {SwimmingObjectsController.Instance.parent2dItems.childCount}, spring {slime.springForce}");
        // The mode is switched to M1 before entry 1 of the tower's own list is replayed.
        maker.SetMakeMode(MakeMode.M1_HelixBall);
        h.fh_userSlimesParent.Entries()[1].LoadSlime();
        Say($"replayed entry 1 in M1: tower ball material {h.ball.mr.material.name}, texture {h.ball.mr.material.mainTexture?.name}, playing {h.isStarted}");
        maker.SetMakeMode(MakeMode.M0_JustSlime);
        var sold = parent.Entries()[1];
        sold.BtnSell();
        Say($"sell tapped: sell window {maker.windowSelling.activeSelf}, price '{maker.sellPriceLabel.text}'");
        // The 0.6 s run outlasts the 0.5 s alpha tween that Scene.MainGame gives each entry for
        // selling.
        maker.BtnSellYes();
        Host.Run(0.6f);
        Say($"sold: coins {Coins}, UserSlime_{sold.currentIndexPP} {PlayerPrefs.GetInt("UserSlime_" + sold.currentIndexPP)}");
        List(parent);
        // Selling and replaying the already sold entry shows whether either still acts on it.
        sold.BtnSell();
        sold.LoadSlime();
        Say($"tapped sell and replay on the sold entry: sell window {maker.windowSelling.activeSelf}, main game material {slime.GetComponent<SkinnedMeshRenderer>().material.name}");
        // A plain main-game scene with no tower, built on the kept PlayerPrefs.
        Scene.Begin(1, true);
        Scene.MainGame();
        Scene.Load();
        SlimeMaker.Instance.SetMakeMode(MakeMode.M0_JustSlime);
        Say("restarted again:");
        List(SlimeMaker.Instance.settingsForMakeMode[0].userSlimesParent);
    }
}
