// Builds the objects that the game's scenes hold, as Unity would load them: inactive, fields set, then
// activated. Art is blank placeholders. No game rule is written here.
using System.Linq;
using Pet;
using UnityEngine;

/// <summary>
/// Every builder adds objects under root, so Begin must run before any of them and Load only after
/// the fields are set.
/// </summary>
public static class Scene {
    /// <summary>
    /// root holds the scene and assets holds the prefabs. Load activates only root, so everything
    /// under assets stays inactive and is never woken.
    /// </summary>
    static Transform root, assets;

    /// <summary>Clears everything (PlayerPrefs too, unless a restart keeps them) and opens an inactive scene.</summary>
    public static void Begin(int seed = 1, bool keepPlayerPrefs = false) {
        // Host.Reset runs first so nothing from an earlier build survives. InitState then makes
        // UnityEngine.Random repeat the same values for the same seed.
        Host.Reset(keepPlayerPrefs);
        Random.InitState(seed);
        root = new GameObject("Scene").transform;
        // The root starts inactive, so components added and fields set while building are not
        // woken until Load.
        root.gameObject.SetActive(false);
        assets = new GameObject("Assets").transform;
        assets.gameObject.SetActive(false);
    }

    /// <summary>Activates the scene, which wakes it, and runs its first frame.</summary>
    public static void Load() {
        // Activating the root activates every object under it that is active itself, and their
        // components wake before the first frame.
        root.gameObject.SetActive(true);
        Host.Frame();
    }

    public static GameObject GO(string name, Transform parent = null, bool active = true) {
        var go = new GameObject(name);
        // With no parent the object goes under root. Passing false keeps the local position,
        // rotation and scale as set.
        go.transform.SetParent(parent ?? root, false);
        // active sets only the object's own flag. Under the inactive root nothing is active in the
        // hierarchy until Load.
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() => GO(name, parent, active).AddComponent<T>();

    /// <summary>A prefab: an asset that is never woken itself, only its clones.</summary>
    public static GameObject Prefab(string name, string resourcePath = null) {
        // The prefab sits under the inactive assets root. Given a resource path, it is also
        // registered in Host.assets under that path, as the tracing elements are under "Osu/".
        var go = GO(name, assets);
        if (resourcePath != null) Host.assets[resourcePath] = go;
        return go;
    }

    /// <summary>
    /// Without r, g and b the material is white.
    /// </summary>
    public static Material Mat(string name, float r = 1, float g = 1, float b = 1) => new Material(name) { color = new Color(r, g, b) };
    /// <summary>
    /// A square texture of size by size pixels, named after the sprite.
    /// </summary>
    public static Sprite Spr(string name, int size = 8) => new Sprite(new Texture2D(size, size) { name = name }, name);
    /// <summary>
    /// Mono at 44100 Hz, so the sample count is seconds times 44100, truncated: 0.5 s gives 22050
    /// samples.
    /// </summary>
    public static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    /// <summary>
    /// Each sound source gets a 1 s clip with the same name as the object.
    /// </summary>
    public static AudioSource Sound(string name, Transform parent = null) { var s = Add<AudioSource>(name, parent); s.clip = Clip(name); return s; }
    public static T Renderer<T>(string name, Material material, Transform parent = null) where T : Renderer, new() { var r = Add<T>(name, parent); r.sharedMaterial = material; return r; }

    /// <summary>The services every game scene holds: ads, analytics, texts, coins with their sound, and crystals.</summary>
    public static SwimmingObjectsController Services() {
        // Builds the shared services and returns the swimming-items controller, which MainGame
        // then fills in.
        Add<Camera>("Main Camera");
        Add<AdMob>("AdMob");
        Add<Analytics>("Analytics");
        Add<LanguageTexts>("LanguageTexts");
        var crystals = Add<CustomCurrencyData>("CustomCurrencyData");
        crystals.sound = Sound("CrystalSound", crystals.transform);
        Add<CustomCurrencyController>("CustomCurrencyController");
        var rvc = Add<RewardedVideoController>("RewardedVideoController");
        var t = rvc.transform;
        rvc.denySound = Sound("DenySound", t);
        // The reward dialog, both lock UIs and both lock dialogs start inactive.
        rvc.rewardDialog = GO("RewardDialog", t, false);
        rvc.simpleLockUI = GO("SimpleLockUI", t, false);
        rvc.shopLockUI = GO("ShopLockUI", t, false);
        rvc.simpleLockDialog = GO("SimpleLockDialog", t, false);
        rvc.shopLockDialog = GO("ShopLockDialog", t, false);
        var swimming = Add<SwimmingObjectsController>("SwimmingObjectsController");
        swimming.coinSound = Sound("CoinSound", swimming.transform);
        return swimming;
    }

    /// <summary>The main slime game with its selection, maker, settings and swimming items.</summary>
    public static MeshDeformer MainGame() {
        // The main game is built on top of Services.
        var swimming = Services();
        swimming.parent2dItems = GO("Items2D", swimming.transform).transform;
        swimming.parent3dItems = GO("Items3D", swimming.transform).transform;
        swimming.randomColors = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
        swimming.sprites2D = new[] { Spr("Star"), Spr("Heart"), Spr("Fish") };
        // The 2D prefab carries a SpriteRenderer and a SwimmingObject. The 3D one carries a
        // SwimmingObject with a cube mesh child.
        swimming.prefab2D = Prefab("Item2D");
        swimming.prefab2D.AddComponent<SpriteRenderer>();
        swimming.prefab2D.AddComponent<SwimmingObject>();
        var item3D = Prefab("Cube3D");
        item3D.AddComponent<SwimmingObject>();
        Renderer<MeshRenderer>("Mesh", Mat("Cube"), item3D.transform);
        swimming.prefabs3D = new[] { item3D };

        var settings = Add<SlimeSettings>("SlimeSettings");
        // Two slime settings, with the first one current.
        settings.settings = new[] { new SlimeSetting { springForce = 20, followFinger = 5 }, new SlimeSetting { springForce = 40, followFinger = 2 } };
        settings.currentSettings = settings.settings[0];

        var game = Add<BroGame>("BroGame");
        var slime = Add<MeshDeformer>("Slime", game.transform);
        // The slime's starting material has the same name as the first entry of
        // materialsLizunWhiteMode4.
        slime.gameObject.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("LizunWhite_0");
        game.activeGameItem = slime.gameObject;
        game.btnSettingsUI = GO("BtnSettings", Add<UIGrid>("Grid", game.transform).transform);

        var select = Add<BroSelect>("BroSelect");
        select.selectContainer = GO("SelectContainer", select.transform);
        // The slime selection and the helix ball selection start hidden.
        select.selects = new[] { GO("SelectSlime", select.transform, false) };
        select.helixBallsSelect = GO("HelixBallsSelect", select.transform, false);
        select.materialsLizunWhiteMode4 = new[] { Mat("LizunWhite_0"), Mat("LizunWhite_1"), Mat("LizunWhite_2") };
        select.preparedBalls = new[] {
            new PreparedBall { model = 0, isNeedUseBasicColor = true },
            new PreparedBall { model = 1, material = Mat("Glossy"), color = new Color(1, 0.5f, 0), isNeedUseBasicColor = false },
        };

        var maker = Add<SlimeMaker>("SlimeMaker");
        // Only the first mode entry gets a userSlimesParent, which the Slimes job lists. The
        // second is left as constructed.
        maker.settingsForMakeMode = new[] { new SettingsForMakeMode { userSlimesParent = GO("UserSlimes", maker.transform).transform }, new SettingsForMakeMode() };
        maker.S2_colors = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
        maker.S2_gradients = new[] { Spr("Gradient_0"), Spr("Gradient_1") };
        maker.textureSprites = new[] { Spr("Texture_0"), Spr("Texture_1"), Spr("Texture_2") };
        maker.windowSelling = GO("WindowSelling", maker.transform, false);
        maker.sellPriceLabel = Add<UILabel>("SellPrice", maker.windowSelling.transform);
        // Each saved slime row is a copy of this prefab: a widget for alpha, a colour sprite, a
        // gradient sprite, three item sprites, and a sell tween from 1 to 0 over 0.5 s that starts
        // disabled.
        var entry = Prefab("UserSlime");
        entry.AddComponent<UIWidget>();
        var userSlime = entry.AddComponent<UserSlime>();
        userSlime.spriteUI = Add<UI2DSprite>("Sprite", entry.transform);
        userSlime.gradientSpriteUI = Add<UI2DSprite>("Gradient", entry.transform);
        userSlime.itemsUI = Enumerable.Range(0, 3).Select(i => Add<UI2DSprite>("Item" + i, entry.transform)).ToArray();
        userSlime.tweenSell = entry.AddComponent<TweenAlpha>();
        userSlime.tweenSell.from = 1; userSlime.tweenSell.to = 0; userSlime.tweenSell.duration = 0.5f;
        userSlime.tweenSell.enabled = false;
        maker.userSlimePrefab = entry;
        return slime;
    }

    /// <summary>The tower scene, on top of the main game, with the level saved in PlayerPrefs.</summary>
    public static HelixGame Tower(int level = 1, int seed = 1, bool keepPlayerPrefs = false) {
        // The level is saved before MainGame and HelixGame exist, so it is already in PlayerPrefs
        // when they wake on Load.
        Begin(seed, keepPlayerPrefs);
        PlayerPrefs.SetInt("HelixGame_CurrentLevel", level);
        MainGame();
        var h = Add<HelixGame>("HelixGame");
        var helper = h.gameObject.AddComponent<HelixHelper>();
        var t = h.transform;
        // The tower world and its UI both start inactive under HelixGame.
        h.helixGameObj = GO("Helix", t, false);
        h.helixGameObjUI = GO("HelixUI", t, false);
        var world = h.helixGameObj.transform;
        var ui = h.helixGameObjUI.transform;

        h.rotateObject = GO("Tower", world).transform;
        h.cylinder = GO("Cylinder", h.rotateObject).transform;
        // These are the block spacing, height-check offset and rotation speeds the drag is tuned
        // with.
        h.distanceBetweenBlocks = 2f;
        h.offsetCheckHeight = 0f;
        h.rotateSpeed = 20000f;
        h.maxRotateSpeed = 1800f;

        var ball = Add<HelixBall>("Ball", world);
        // The ball has a kinematic rigidbody and two models. The cube model is inactive, and mr
        // starts on the sphere.
        ball.transform.position = new Vector3(0, 1, -1.5f);
        ball.rb = ball.gameObject.AddComponent<Rigidbody>();
        ball.rb.isKinematic = true;
        ball.models = new[] { Renderer<MeshRenderer>("Sphere", Mat("Ball"), ball.transform), Renderer<MeshRenderer>("Cube", Mat("BallCube"), ball.transform) };
        ball.models[1].gameObject.SetActive(false);
        ball.mr = ball.models[0];
        h.ball = ball;
        // Three empty points on the ball, whose child counts the HelixBall job adds up.
        h.pointsOnSphere = Enumerable.Range(0, 3).Select(i => GO("Point" + i, ball.transform).transform).ToArray();
        var helixCamera = GO("HelixCamera", world).AddComponent<HelixCamera>();
        helixCamera.transform.position = new Vector3(0, 4, -8);
        helixCamera.target = ball.transform;

        var generator = Add<BlockGenerator>("BlockGenerator");
        // Index 0 marks swinging parts, index 1 plain parts and index 2 death parts, which are
        // red.
        generator.typePart_Properties = new[] {
            new TypePartProperties { material = Mat("Swinging"), isSwinging = true },
            new TypePartProperties { material = Mat("Part") },
            new TypePartProperties { material = Mat("Death", 1, 0, 0), isDeath = true },
        };
        // The block has a gap of two parts; the last block has none.
        GameObject Block(string name, int parts) {
            // Parts are turned 45° apart: six parts cover 0° to 225° and leave 270° and 315° open,
            // while eight cover the full circle.
            var block = Prefab(name);
            var helixBlock = block.AddComponent<HelixBlock>();
            for (int i = 0; i < parts; i++) {
                var part = Add<HelixPart>("Part" + i, block.transform);
                part.transform.localRotation = Quaternion.Euler(0, i * 45, 0);
                part.rb = part.gameObject.AddComponent<Rigidbody>();
                part.rb.isKinematic = true;
                part.mc = part.gameObject.AddComponent<MeshCollider>();
                part.mr = part.gameObject.AddComponent<MeshRenderer>();
                // Every part starts with the plain material of index 1.
                part.mr.sharedMaterial = generator.typePart_Properties[1].material;
                part.tweenRot = part.gameObject.AddComponent<TweenRotation>();
                part.tweenRot.enabled = false;
                part.rotateAngle = 30;
                part.destroyAlpha = 0.3f;
                part.vecForceMin = new Vector3(-100, 100, 100);
                part.vecForceMax = new Vector3(100, 300, 300);
                part.pointForCrystal = GO("PointForCrystal", part.transform).transform;
                // A crystal sits at this point, 1.5 units out from the part's centre.
                part.pointForCrystal.localPosition = new Vector3(0, 0.3f, 1.5f);
                part.parentBlock = helixBlock;
                helixBlock.partsInBlock.Add(part);
            }
            return block;
        }
        // The normal block has six parts and the last block eight.
        generator.blockPrefab = Block("Block", 6);
        generator.lastBlockPrefab = Block("LastBlock", 8);

        var colors = Add<ColorsSettings>("ColorsSettings");
        // Three colour sets, each pairing a part colour with a ball colour.
        colors.colorSettings = new[] {
            new ColorSetting { partColor = new Color(0.2f, 0.6f, 1), ballColor = new Color(1, 0.8f, 0) },
            new ColorSetting { partColor = new Color(0.6f, 1, 0.2f), ballColor = new Color(1, 0, 1) },
            new ColorSetting { partColor = new Color(1, 0.6f, 0.2f), ballColor = new Color(0, 1, 1) },
        };
        colors.basicTransparentMaterial = Mat("Transparent");

        // The reward prefab shows its amount on a UILabel. Copies go under the UI's Rewards
        // object.
        var reward = Prefab("Reward");
        var helixReward = reward.AddComponent<HelixReward>();
        helixReward.label = reward.AddComponent<UILabel>();
        h.rewardPrefab = reward;
        h.rewardsParent = GO("Rewards", ui).transform;

        h.progressBar = Add<UI2DSprite>("ProgressBar", ui);
        h.spriteCurLevel = Add<UI2DSprite>("CurLevel", ui);
        h.spriteCurLevel.color = new Color(1, 0.5f, 0);
        h.spriteNextLevel = Add<UI2DSprite>("NextLevel", ui);
        h.spriteNextLevel.color = new Color(0.5f, 0.5f, 0.5f);
        h.labelCurLevel = Add<UILabel>("LabelCurLevel", ui);
        h.labelNextLevel = Add<UILabel>("LabelNextLevel", ui);
        // The lose and win windows start hidden, each holding its label. The win label's position
        // and alpha tweens start disabled.
        h.gameOverWindowLose = GO("LoseWindow", ui, false);
        h.percentLabel = Add<UILabel>("Percent", h.gameOverWindowLose.transform);
        h.gameOverWindowWin = GO("WinWindow", ui, false);
        h.winLabel = Add<UILabel>("WinLabel", h.gameOverWindowWin.transform);
        h.winTweenPos = h.winLabel.gameObject.AddComponent<TweenPosition>();
        h.winTweenPos.to = new Vector3(0, 100, 0);
        h.winTweenAlpha = h.winLabel.gameObject.AddComponent<TweenAlpha>();
        h.winTweenAlpha.from = 0;
        h.winTweenPos.enabled = h.winTweenAlpha.enabled = false;

        h.soundImmortalBallDestroy = Sound("ImmortalDestroy", t);
        h.soundThrowBlock = Sound("ThrowBlock", t);
        h.soundWin = Sound("Win", t);
        h.btnMusic = GO("BtnMusic", ui);
        // The music button's tab has separate on and off objects, which the HelixMusic job reads.
        var tab = h.btnMusic.AddComponent<Tab>();
        tab.onLook = GO("On", h.btnMusic.transform);
        tab.offLook = GO("Off", h.btnMusic.transform);
        h.musicAudioSource = Add<AudioSource>("Music", t);
        h.musicClips = new[] { Clip("Music_0", 60), Clip("Music_1", 60) };
        h.fireworksParticles = new[] { Add<ParticleSystem>("Fireworks_0", world), Add<ParticleSystem>("Fireworks_1", world) };

        // The second-chance window starts hidden and holds a video-reward item with index 7 and a
        // 300 s cooldown. Its fill tween runs from 1 to 0 over 5 s and starts disabled.
        h.secondChanceWindow = GO("SecondChanceWindow", ui, false);
        var tbi = Add<HelixSecondChanceTBI>("SecondChance", h.secondChanceWindow.transform);
        tbi.itemIndex = 7;
        tbi.rewardType = TypeOfReward.Video;
        tbi.cooldownSeconds = 300;
        tbi.timerLabel = Add<UILabel>("Timer", tbi.transform);
        h.helixSecondChanceTBI = tbi;
        h.tweenFill = Add<UI2DSprite>("Fill", h.secondChanceWindow.transform).gameObject.AddComponent<TweenFill>();
        h.tweenFill.from = 1; h.tweenFill.to = 0; h.tweenFill.duration = 5;
        h.tweenFill.enabled = false;

        h.btnOpenSelect = GO("BtnOpenSelect", ui);
        h.transformForSwimmingObjectsController = GO("SwimmingPlace", world).transform;
        h.ballSelect = GO("BallSelect", ui, false);
        h.makeContainers = new[] { GO("MakeContainer", ui, false) };
        h.fh_makerContainer = GO("Maker", ui, false);
        h.fh_userSlimesParent = GO("UserSlimes", h.fh_makerContainer.transform).transform;
        h.fh_PositionForProgressBar = GO("ProgressBarPlace", ui).transform;
        // The checker sits on the HelixGame object itself.
        h.rvc_checker = h.gameObject.AddComponent<RVC_Checker>();
        helper.objectsDisableInMaker = new[] { GO("Tutorial", ui, false) };
        helper.makeContainers = new[] { GO("HelperMakeContainer", ui, false) };
        // The helper's list of reward-video windows is the second-chance window.
        helper.rvcWindows = new[] { h.secondChanceWindow };

        // The crystal prefab's trigger BoxCollider is what the HelixCrystal job counts to find
        // spawned crystals.
        h.crystalPrefab = Prefab("Crystal");
        h.crystalPrefab.AddComponent<BoxCollider>().isTrigger = true;
        // TowerHost.Install runs last, after every part of the tower scene exists.
        TowerHost.Install();
        return h;
    }
}

/// <summary>
/// Builders for the non-tower jobs. Each starts with Scene.Begin and leaves Load to the caller.
/// </summary>
public static class Scenes {
    /// <summary>The tracing game on the main game, with its element prefabs in Resources.</summary>
    public static OsuController Osu(int seed = 1) {
        Scene.Begin(seed);
        var slime = Scene.MainGame();
        var osu = Scene.Add<OsuController>("OsuController");
        var t = osu.transform;
        osu.osuMat = Scene.Mat("OsuMat");
        // Touch converts texture pixels on this 512 by 512 texture to screen pixels.
        osu.osuTex = new Texture2D(512, 512);
        osu.prefabsPathPrefix = "Osu/";
        // There are 100 element prefabs at "Osu/OsuElement (i)", each with points at x = -20, 0
        // and 20. Each y is (p - 1) * i % 20, and C# keeps the dividend's sign: for i = 25 the y
        // values are -5, 0 and 5.
        for (int i = 1; i <= 100; i++) {
            var prefab = Scene.Prefab("OsuElement (" + i + ")", "Osu/OsuElement (" + i + ")");
            var element = prefab.AddComponent<OsuElement>();
            element.spriteRenderer = prefab.AddComponent<SpriteRenderer>();
            element.spriteRenderer.sprite = Scene.Spr("Shape", 64);
            element.pointsParent = Scene.GO("Points", prefab.transform);
            for (int p = 0; p < 3; p++) Scene.GO("Point" + p, element.pointsParent.transform).transform.localPosition = new Vector3(-20 + p * 20, (p - 1) * i % 20, 0);
            // Apply runs once each element's points exist.
            element.Apply();
        }
        osu.randomColors = new[] { new Color(1, 0.4f, 0.8f) };
        osu.indent = new Indent { up = 10, down = 10, left = 10, right = 10 };
        osu.isEnablePassEffect = true;
        var effect = Scene.Prefab("PassEffect");
        var osuEffect = effect.AddComponent<OsuEffect>();
        osuEffect.spriteRenderer = effect.AddComponent<SpriteRenderer>();
        osuEffect.tweenPos = effect.AddComponent<TweenPosition>();
        osuEffect.tweenPos.duration = 0.5f;
        osuEffect.tweenPos.enabled = false;
        osu.passEffectPrefab = effect;
        osu.slime = slime.transform;
        osu.effectsParent = Scene.GO("Effects", t).transform;
        osu.endPositionEffect = Scene.GO("Coins", t).transform;
        osu.endPositionEffect.position = new Vector3(5, 10, 0);
        osu.coinVolumeInGame = 0.3f;
        // Both tables are indexed by level: reward per element and elements needed for the next
        // level.
        osu.rewardForOneElement = new[] { 0, 5, 6, 7, 8 };
        osu.countElementsForNextLevel = new[] { 1, 2, 3, 4, 5 };
        osu.fillAmountBasicSpeed = 2f;
        // The timer has a maximum of 1 s and grows by 0.2 s on each success, which is why the Osu
        // job soon sees it run out.
        osu.maxTimer = 1f;
        osu.timerUpSuccess = 0.2f;
        osu.gameWidgetUI = Scene.GO("GameWidget", t);
        osu.bar_CountElementsUI = Scene.Add<UI2DSprite>("CountBar", osu.gameWidgetUI.transform);
        osu.bar_Timer = Scene.Add<UI2DSprite>("TimerBar", osu.gameWidgetUI.transform);
        osu.currentRewardLabelUI = Scene.Add<UILabel>("Reward", osu.gameWidgetUI.transform);
        osu.btnGameUI = Scene.Add<Tab>("BtnGame", t);
        osu.btnGameUI.onLook = Scene.GO("On", osu.btnGameUI.transform);
        osu.btnGameUI.offLook = Scene.GO("Off", osu.btnGameUI.transform);
        osu.tutorialObject = Scene.GO("Tutorial", t, false);
        return osu;
    }

    /// <summary>The daily roulette: its wheel, and the time-based item with its three buttons.</summary>
    public static CustomTimeBasedItem Roulette() {
        // Eight coin sectors. The item's index 1 matches the timebaseditem_1 keys the Roulette job
        // reads.
        Scene.Begin();
        Scene.Services();
        var wheel = Scene.Add<Roulette>("Roulette");
        wheel.sectorsCoins = new[] { 10, 20, 30, 40, 50, 60, 70, 80 };
        wheel.maxCoins = 3;
        wheel.crystalPrice = 5;
        var item = Scene.Add<CustomTimeBasedItem>("RouletteItem");
        // The wheel's button is a collider on the item object itself, where the jobs send their
        // taps.
        wheel.theButton = item.gameObject.AddComponent<BoxCollider>();
        item.rouletteScript = wheel;
        item.itemIndex = 1;
        item.freeButton = Scene.GO("Free", item.transform);
        item.videoButton = Scene.GO("Video", item.transform);
        item.crystalsButton = Scene.GO("Crystals", item.transform);
        item.timerLabel = Scene.Add<UILabel>("Timer", item.transform);
        return item;
    }

    /// <summary>Two locked items on the global lock UI: a shop one (price 100) and a simple one.</summary>
    public static LockItem[] Lock() {
        Scene.Begin();
        Scene.Services();
        // Both items lock on start. The shop item gets index 1 and the name ShopItem, and the
        // simple item index 2 and the name SimpleItem.
        return new[] { TypeOfLock.Shop, TypeOfLock.Simple }.Select((type, i) => {
            var item = Scene.Add<LockItem>(type + "Item");
            item.typeLock = type;
            item.itemIndex = i + 1;
            item.lockOnStart = true;
            item.categoryName = "Slimes";
            item.priceLabel = Scene.Add<UILabel>("Price", Scene.GO("PriceTag", item.transform).transform);
            return item;
        }).ToArray();
    }

    /// <summary>The webcam view: a UITexture with its material and the WebCamHandler.</summary>
    public static WebCamHandler Webcam() {
        Scene.Begin();
        // The texture is added inactive and its material and handler are set before activation.
        // The root is still inactive, so the handler only wakes on Scene.Load.
        var texture = Scene.Add<UITexture>("WebCam", null, false);
        texture.material = Scene.Mat("WebCamMaterial");
        var handler = texture.gameObject.AddComponent<WebCamHandler>();
        texture.gameObject.SetActive(true);
        return handler;
    }
}
