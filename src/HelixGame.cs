/*
 * Runs a tower-descent mini-game: a ball falls through a vertical tower of blocks while a
 * single-finger drag spins the tower, and the game awards currency for each block passed. Init
 * builds the first blocks. After that, Update rotates the tower and throws off any block the ball
 * has dropped below. BlockWasThrow then counts the pass, pays the reward and queues the next
 * block, so new blocks are built only as old ones are passed. GameOver either saves the next level
 * or offers a second chance, and ResetGame tears the tower down and calls Init again. A separate
 * set of methods opens the ball-select and maker screens and dresses the ball with a material,
 * colour and items placed on its sphere points.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Pet;

public class HelixGame : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so other components can reach the game from their own Start or later.
    /// </summary>
    public static HelixGame Instance;

    private bool __isStarted = false;
    /// <summary>
    /// Changing the state also freezes or releases the ball's rigidbody: while stopped the ball is
    /// kinematic and cannot fall. Setting the same value again does nothing.
    /// </summary>
    public bool isStarted {
        get {
            return __isStarted;
        }
        set {
            if (__isStarted != value) {
                __isStarted = value;
                ball.rb.isKinematic = !__isStarted;
            }
        }
    }
    public GameObject helixGameObj;
    public GameObject helixGameObjUI;

    [Header ("Tower Settings")]

    public float distanceBetweenBlocks;
    public Transform cylinder;
    public int howManyBlockWasCreated;
    public int maxBlockInTower;
    private int __blocksWasPassed = 0;
    /// <summary>
    /// The setter also drives the progress bar as passed / (maxBlockInTower - 1), so passing 19
    /// blocks of a 20-block tower fills it to 1.
    /// </summary>
    public int blocksWasPassed {
        get {
            return __blocksWasPassed;
        }
        set {
            __blocksWasPassed = value;
            progressBar.fillAmount = (float) __blocksWasPassed / (maxBlockInTower - 1);
        }
    }

    [Header("Rotate")]
    public Transform rotateObject;
    /// <summary>
    /// Zero means there is no earlier touch sample, so the first frame of a drag records a position
    /// but does not rotate.
    /// </summary>
    public float oldPosX = 0;
    public float mousePosX;
    public float rotateSpeed;
    public float maxRotateSpeed;

    [Header("Ball")]
    public HelixBall ball;
    public float offsetCheckHeight;

    [Header("Reward")]
    public GameObject rewardPrefab;
    public Transform rewardsParent;
    public int rewardPerBlock;

    [Header("Level Settigs")]
    public int basicCountBlocks = 15;
    public float addingBlocksPerLevel = 0.5f;
    public int currentLevel = 0;

    [Header("Level UI")]
    public UI2DSprite progressBar;
    public UI2DSprite spriteCurLevel;
    public UI2DSprite spriteNextLevel;
    private Color startSpriteNextLevelColor;
    public UILabel labelCurLevel;
    public UILabel labelNextLevel;

    [Header("GameOver")]
    public GameObject gameOverWindowLose;
    public GameObject gameOverWindowWin;
    public UILabel percentLabel;
    public UILabel winLabel;
    public TweenPosition winTweenPos;
    public TweenAlpha winTweenAlpha;

    [Header ("Sounds")]
    public AudioSource soundImmortalBallDestroy;
    public AudioSource soundThrowBlock;
    public AudioSource soundWin;

    [Header ("Music")]
    public GameObject btnMusic;
    public AudioSource musicAudioSource;
    public AudioClip[] musicClips;
    private bool isMusicOn;

    [Header ("Fireworks Particle")]
    public ParticleSystem[] fireworksParticles;

    [Header("Second Chance")]
    public HelixSecondChanceTBI helixSecondChanceTBI;
    public GameObject secondChanceWindow;
    public TweenFill tweenFill;
    [HideInInspector]
    public HelixBlock loseBlock;
    public bool isWasSecondChanceShowAtThisRound = false;

    /// <summary>
    /// Three values handed to BlockGenerator for each new block; GenerateBlock rebuilds the array
    /// on every call.
    /// </summary>
    public float[] chance;
    float deltaAngle;
    PositionInfo posInfo;

    [Header("Blocks")]
    public List<HelixBlock> blocks = new List<HelixBlock>();
    /// <summary>
    /// Holds the blocks thrown during UpdateBlocks until the loop ends, because removing from
    /// blocks while iterating it would throw.
    /// </summary>
    List<HelixBlock> delBlocks = new List<HelixBlock>();

    [Header("Select And Make")]
    public GameObject btnOpenSelect;
    public Transform transformForSwimmingObjectsController;
    public GameObject ballSelect;
    public GameObject[] makeContainers;

    [Header("Customization")]
    public Transform[] pointsOnSphere;

    [HideInInspector]
    public bool isNeedUseBasicColor = true;

    [Header("Count Loses")]
    public int countLoses = 0;

    [Header("For Helper")]
    public GameObject fh_makerContainer;
    public Transform fh_userSlimesParent;
    public Transform fh_PositionForProgressBar;
    public RVC_Checker rvc_checker;

    [Header("Crystal")]
    public GameObject crystalPrefab;
    public bool isNeedCrystalInThisLevel = false;
    public bool isWasCrystalSpawn = false;
    /// <summary>
    /// How many blocks before the tower's end the crystal goes; Init sets it to a random value from
    /// 2 to 9.
    /// </summary>
    public int numberFromTheEnd_BlockWithCrystal = -10;

    /// <summary>
    /// Restarts play, hides the select and maker UI, brings back the select button and removes the
    /// current slime item and its spawned children.
    /// </summary>
    public void CloseMakeAndSelect() {
        isStarted = true;
        ballSelect.SetActive(false);
        MakeContainersSetActive(false);
        HelixHelper.Instance.DisableObjectsInMaker();
        btnOpenSelect.SetActive(true);
        CloseSlime();
    }

    public void OpenMaker() {
        ballSelect.SetActive(false);
        btnOpenSelect.SetActive(false);
        MakeContainersSetActive(true);
        HelixHelper.Instance.DisableObjectsInMaker();

        // Moves the shared SwimmingObjectsController onto this game's anchor so the maker shows
        // its objects in this scene's layout.
        SwimmingObjectsController.Instance.transform.position = transformForSwimmingObjectsController.position;
        SwimmingObjectsController.Instance.transform.rotation = transformForSwimmingObjectsController.rotation;
        SwimmingObjectsController.Instance.transform.localScale = transformForSwimmingObjectsController.localScale;

        if (Analytics.Instance != null) {
            AnalitycsEvent aEvent = new AnalitycsEvent(AnalitycsEventType.HelixGame + "OpenMaker");
            Analytics.Instance.AddLog(aEvent);
        }
    }

    public void BtnOpenSelect() {
        isStarted = false;
        btnOpenSelect.SetActive(false);
        BroSelect.Instance.ShowSelectHelixBall();
        HelixHelper.Instance.DisableObjectsInMaker();
        ballSelect.SetActive(true);

        if (Analytics.Instance != null) {
            AnalitycsEvent aEvent = new AnalitycsEvent(AnalitycsEventType.HelixGame + "OpenSelect");
            Analytics.Instance.AddLog(aEvent);
        }
    }

    /// <summary>
    /// Destroys every child under both item parents of SwimmingObjectsController.
    /// </summary>
    private void CloseSlime() {
        BroGame.Instance.activeGameItem.SetActive(false);
        NGUITools.DestroyChildren(SwimmingObjectsController.Instance.parent2dItems);
        NGUITools.DestroyChildren(SwimmingObjectsController.Instance.parent3dItems);
    }

    /// <summary>
    /// Builds the ball from maker choices: clears the old sphere items first, so items from an
    /// earlier choice do not pile up, then applies the new look.
    /// </summary>
    public void BtnPlayInMaker(int _texture, int _color, int itemNum) {
        isStarted = true;
        CloseSlime();

        ClearObjectsOnSphere();

        SwimmingObjectsController.Instance.transform.position = transformForSwimmingObjectsController.position;
        SwimmingObjectsController.Instance.transform.rotation = transformForSwimmingObjectsController.rotation;
        SwimmingObjectsController.Instance.transform.localScale = transformForSwimmingObjectsController.localScale;

        ballSelect.SetActive(false);
        MakeContainersSetActive(false);

        UserCustomize(_texture, _color, itemNum);
    }

    /// <summary>
    /// Unity runs Awake before any Start in the loaded scene, so HelixGame.Start can rely on
    /// HelixHelper.Instance being set here as well.
    /// </summary>
    private void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Entry point for a session: it builds a level, picks a random music track and applies the
    /// saved music setting.
    /// </summary>
    public void BtnGame() {
        if (RateDialog.Instance != null) {
            RateDialog.Instance.canShowInRuntime = false;
        }

        // Clearing only depth leaves what is already drawn behind the game in place.
        Camera.main.clearFlags = CameraClearFlags.Depth;

        isNeedUseBasicColor = true;

        Init();

        musicAudioSource.Stop();
        musicAudioSource.clip = musicClips[UnityEngine.Random.Range(0, musicClips.Length)];
        // The saved value defaults to 1, so music is on until the player turns it off.
        isMusicOn = PlayerPrefs.GetInt("HelixGame_IsMusicOn", 1) == 1;
        UpdateStateMusic();

        //start events
        if (Analytics.Instance != null) {
            AnalitycsEvent aEvent = new AnalitycsEvent(AnalitycsEventType.HelixGame + "GameOpened");            
            Analytics.Instance.AddLog(aEvent);            
        }
        //end events

        //For Achieve
        if (TimeCounter.Instance != null) {            
            TimeCounter.Instance.ChangeType(TimeCounterType.InHelixGame);
        }
    }

    /// <summary>
    /// The next-level sprite colour is stored before anything can change it; GameOver(true)
    /// recolours the sprite and ResetGame puts this colour back.
    /// </summary>
    private void Start() {
        HelixHelper.Instance.HelixGameWasLoaded();

        startSpriteNextLevelColor = spriteNextLevel.color;

        BtnGame();
    }

    /// <summary>
    /// Adds a declining number of blocks per level on top of basicCountBlocks: 0.5 each for levels
    /// up to 50, 0.25 for levels 51 to 100, and 0.1 for levels 101 to 200. With the default base of
    /// 15, level 1 gives 15.5, which becomes 15. Level 60 gives 15 + 25 + 2.5 = 42.5, which becomes
    /// 42. Level 150 gives 15 + 25 + 12.5 + 5 = 57.5, which becomes 57. The result is truncated,
    /// not rounded.
    /// </summary>
    private int CalculateMaxBlockInTower(int _level) {        
        float result = basicCountBlocks;

        result += Mathf.Min(_level, 50) * 0.5f;
        result += Mathf.Max(Mathf.Min(_level - 50, 50), 0) * 0.25f;
        result += Mathf.Max(Mathf.Min(_level - 100, 100), 0) * 0.1f;

        return (int)result;
    }    
    
    /// <summary>
    /// Resets all per-round state from the saved level, which defaults to 1, and builds up to 10
    /// starting blocks. ResetGame clears the old blocks before calling this, because Init only adds
    /// to the list.
    /// </summary>
    private void Init() {        
        currentLevel = PlayerPrefs.GetInt("HelixGame_CurrentLevel", 1);
        isStarted = true;
        btnOpenSelect.SetActive(true);
        helixGameObj.SetActive(true);
        helixGameObjUI.SetActive(true);
        BroSelect.Instance.selectContainer.SetActive(false);
        BroSelect.Instance.CloseSelects();

        // Adds one extra reward every five levels: level 12 gives 6 + 2 = 8 per block.
        rewardPerBlock = 6 + (int)(currentLevel / 5f);
        maxBlockInTower = CalculateMaxBlockInTower(currentLevel);

        howManyBlockWasCreated = 0;
        blocksWasPassed = 0;

        labelCurLevel.text = currentLevel + "";
        labelNextLevel.text = (currentLevel + 1) + "";

        // The palette cycles with the level; with 5 palettes, level 1 uses index 3 and level 3
        // uses index 0.
        ColorsSettings.Instance.SetSettings((currentLevel + 2) % ColorsSettings.Instance.colorSettings.Length);
        // The y scale is half of the tower's full length (block count times spacing).
        cylinder.localScale = new Vector3(1, maxBlockInTower * distanceBetweenBlocks * 0.5f, 1);

        isWasSecondChanceShowAtThisRound = false;
        secondChanceWindow.SetActive(false);

        HideFireworks();

        if (AchieveManager.Instance != null) {
            AchieveManager.Instance.SetLevel(AchieveManager.TypeAchive.HelixLevelReached, currentLevel);
        }

        //For Crystal
        if (currentLevel >= 3) {
            // Random.Range on integers excludes its upper bound, so this is true for 31 of the 100
            // values: a 31% chance, and only from level 3 on.
            isNeedCrystalInThisLevel = Random.Range(0, 100) <= 30;
        } else {
            isNeedCrystalInThisLevel = false;
        }
        isWasCrystalSpawn = false;
        // 2 to 9, since the upper bound is excluded.
        numberFromTheEnd_BlockWithCrystal = Random.Range(2, 10);

        // Only the first blocks are built here; each passed block adds one more through
        // BlockWasThrow until maxBlockInTower blocks exist.
        for (int i = 0; i < Mathf.Min(maxBlockInTower, 10); i++) {
            GenerateBlock();
        }
    }

    /// <summary>
    /// Chooses the chance array and position type from the block's index. The first and last blocks
    /// share a fixed array, and the middle blocks use a third value that rises with level and
    /// depth. Each block is placed one spacing lower than the one before it, and the crystal is
    /// spawned on its chosen block.
    /// </summary>
    private void GenerateBlock() {
        if (howManyBlockWasCreated == 0) {
            chance = new float[] { 0, 1, 0};            
        } else {
            if (howManyBlockWasCreated + 1 == maxBlockInTower) {
                chance = new float[] { 0, 1, 0 };
            } else {
                // Level 10, sixth block (index 5): 10 * 0.1 + 5 * 0.05 = 1.25 for the third value,
                // which is capped at 20.
                chance = new float[] { 0.7f, 10, Mathf.Clamp(currentLevel * 0.1f + howManyBlockWasCreated * 0.05f, 0, 20) };
            }            
        }

        if (howManyBlockWasCreated == 0) {
            posInfo = PositionInfo.First;
        } else {
            if (howManyBlockWasCreated + 1 == maxBlockInTower) {
                posInfo = PositionInfo.Last;
            } else {
                posInfo = PositionInfo.Center;
            }            
        }

        var _go = BlockGenerator.Instance.GenerateBlock(chance, posInfo);
        _go.transform.SetParent(cylinder);
        // Block n sits n spacings below the cylinder's origin, so the tower grows downward.
        _go.transform.position = cylinder.transform.position + new Vector3(0, distanceBetweenBlocks * -howManyBlockWasCreated, 0);

        blocks.Add(_go.GetComponent<HelixBlock>());

        // With 20 blocks and numberFromTheEnd 4, the crystal lands on index 16. The flag stops a
        // second crystal from being spawned.
        if (isNeedCrystalInThisLevel && !isWasCrystalSpawn && howManyBlockWasCreated == maxBlockInTower - numberFromTheEnd_BlockWithCrystal) {
            SpawnCrystal(_go.GetComponent<HelixBlock>());
            isWasCrystalSpawn = true;
        }

        howManyBlockWasCreated++;
    }

    /// <summary>
    /// Keeps picking random parts until it finds one whose isDeath is false, then attaches the
    /// crystal to that part's anchor with an identity local transform.
    /// </summary>
    public void SpawnCrystal(HelixBlock _block) {
        HelixPart parentPart = null;

        do {
            parentPart = _block.partsInBlock[Random.Range(0, _block.partsInBlock.Count)];
        } while (parentPart.isDeath);

        GameObject go = Instantiate(crystalPrefab, parentPart.pointForCrystal);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Defers building the new block until the end of the current frame rather than building it
    /// while the calling code is still running.
    /// </summary>
    IEnumerator GenerateBlock_Cor () {
        yield return new WaitForEndOfFrame();

        GenerateBlock();
    }

    private void Update() {
        if (isStarted) {
            UpdateRotation();
            UpdateBlocks();
        }        
    }

    /// <summary>
    /// Converts horizontal finger movement, as a fraction of screen width, into degrees of tower
    /// spin. The speed is capped at maxRotateSpeed degrees per second.
    /// </summary>
    private void UpdateRotation() {
        // Zero or several touches end the drag, so the next single touch starts a new drag without
        // a jump.
        if (Input.touches.Length != 1) {            
            oldPosX = 0;
            return;
        }

        mousePosX = Input.mousePosition.x / Screen.width;  

        if (oldPosX != 0) {
            // Example: a drag of 0.1 of the screen width with rotateSpeed 3000 and a frame of 0.02
            // s gives 6 degrees. If maxRotateSpeed is 200, the cap is 4 degrees, so the turn is
            // clamped to 4.
            deltaAngle = (mousePosX - oldPosX) * rotateSpeed * Time.deltaTime;
            deltaAngle = Mathf.Clamp(deltaAngle, -maxRotateSpeed * Time.deltaTime, maxRotateSpeed * Time.deltaTime);            
            rotateObject.Rotate(Vector3.up, deltaAngle);            
        }
        oldPosX = mousePosX;
    }

    /// <summary>
    /// A block counts as passed once its height plus offsetCheckHeight is above the ball. It is
    /// thrown and taken out of blocks, so it is thrown only once.
    /// </summary>
    private void UpdateBlocks () {
        foreach (var block in blocks) {            
            if (block.transform.position.y + offsetCheckHeight > ball.transform.position.y) {
                block.ThrowBlock(false);
                delBlocks.Add(block);
            }
        }

        // Removal is done after the foreach so the list is not changed while it is being walked.
        if (delBlocks.Count > 0) {
            for (int i = 0; i < delBlocks.Count; i++) {
                blocks.Remove(delBlocks[i]);
            }            
            delBlocks.Clear();
        }
    }

    /// <summary>
    /// Runs once per passed block: it pays rewardPerBlock, shows a floating reward label, plays a
    /// sound chosen by the destroy type and queues one more block while the tower is not complete.
    /// </summary>
    public void BlockWasThrow (bool _isImmortalDestroy) {
        // The first passed block counts as the player's first tap and hides the select button.
        if (blocksWasPassed == 0) {
            GameTap();
        }

        blocksWasPassed++;
        RewardedVideoController.Instance.AddCurrency(rewardPerBlock, true);
        var go = Instantiate(rewardPrefab, rewardsParent);
        go.GetComponent<HelixReward>().ChangeText("+ " + rewardPerBlock);

        // Keeps the number of built blocks ahead of the ball until maxBlockInTower have been
        // created.
        if (howManyBlockWasCreated < maxBlockInTower) {
            StartCoroutine(GenerateBlock_Cor());                      
        }

        if (_isImmortalDestroy) {
            soundImmortalBallDestroy.Play();            
        } else {
            soundThrowBlock.Play();                        
        }        
    }

    

    /// <summary>
    /// Stops play in both cases. A win shows the win window, saves level + 1, changes music and
    /// grants rewards. A loss shows the percentage reached and may open the second-chance window.
    /// Fireworks play either way.
    /// </summary>
    public void GameOver(bool isWin) {  
        isStarted = false;

        if (isWin) {
            gameOverWindowWin.SetActive(true);
            winLabel.text = LanguageTexts.Instance.GetText("LevelPassed_01") + "  " + currentLevel + "  " + LanguageTexts.Instance.GetText("LevelPassed_02");
            winTweenPos.ResetToBeginning();
            winTweenPos.PlayForward();
            winTweenAlpha.ResetToBeginning();
            winTweenAlpha.PlayForward();            
            // The next-level sprite takes the current-level colour to show the level as cleared;
            // ResetGame restores the colour.
            spriteNextLevel.color = spriteCurLevel.color;

            //events
            if (Analytics.Instance != null) {
                AnalitycsEvent aEvent = new AnalitycsEvent(AnalitycsEventType.HelixGame + "_LevelReached_" + currentLevel);
                Analytics.Instance.AddLog(aEvent);
            }            
            //events

            soundWin.Play();

            // After this, currentLevel is the next level, so the later checks in ResetGameAfterWin
            // see the new value.
            LevelUp();

            musicAudioSource.Stop();
            musicAudioSource.clip = musicClips[UnityEngine.Random.Range(0, musicClips.Length)];
            isMusicOn = PlayerPrefs.GetInt("HelixGame_IsMusicOn", 1) == 1;
            UpdateStateMusic();

            if (CustomCurrencyData.Instance) {
                CustomCurrencyData.Instance.AddCustomCurrency(1, true);
            }

            //Achieve
            if (AchieveManager.Instance != null) {
                AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.Daily_HelixLevelReached, 1);
            }
        } else {                        
            gameOverWindowLose.SetActive(true);
            // Example: 9 blocks passed in a 19-block tower gives 9 / 18 * 100, which is 50%.
            percentLabel.text = (int)((float)blocksWasPassed / (maxBlockInTower - 1) * 100) + "% " + LanguageTexts.Instance.GetText("Completed");

            // loseBlock must already be set before ActivateSecondChance uses it.
            if (IsNeedShowSecondChanceWindow()) {                
                OpenSecondChanceWindow();
            }         
        }        

        ShowFireworks();
    }
    
    private void LevelUp() {        
        currentLevel++;
        PlayerPrefs.SetInt("HelixGame_CurrentLevel", currentLevel);        
    }

    /// <summary>
    /// The ad check runs before ResetGame, which calls Init and reloads currentLevel from storage.
    /// </summary>
    public void ResetGameAfterWin () {
        if (IsNeedShowIntBanner()) {
            if (AdMob.Instance != null) {
                AdMob.Instance.ShowInterstitial();
            }
        }
        ResetGame();
    }

    /// <summary>
    /// Each block is destroyed with a short delay; the lists are cleared right away so Init starts
    /// from an empty tower. Init runs before the ball and camera resets.
    /// </summary>
    public void ResetGame () {
        foreach (var block in blocks) {
            // Destroy is applied to each block's GameObject, not just its component.
            Destroy(block.gameObject, 0.01f);
        }

        blocks.Clear();
        delBlocks.Clear();
        
        rotateObject.rotation = Quaternion.identity;
        // Init reloads the level, which is the saved next level after a win or the same level
        // after a loss.
        Init();    
        ball.Reset();            
        HelixCamera.Instance.Reset();
        gameOverWindowLose.SetActive(false);
        gameOverWindowWin.SetActive(false);
        spriteNextLevel.color = startSpriteNextLevelColor;
    }

    /// <summary>
    /// Counts restarts; on every 20th one the counter goes back to zero, and an interstitial is
    /// shown only if the level is 20 or higher.
    /// </summary>
    public void BtnReset () {

        countLoses += 1;
        if (countLoses >= 20) {
            countLoses = 0;

            if (currentLevel >= 20) {
                if (AdMob.Instance != null) {
                    AdMob.Instance.ShowInterstitial();
                }
            }
        }

        ResetGame();
    }

    public void BtnMusic () {
        isMusicOn = !isMusicOn;
        PlayerPrefs.SetInt("HelixGame_IsMusicOn", isMusicOn ? 1 : 0);
        UpdateStateMusic();
    }

    /// <summary>
    /// Enables or disables the music object to match the setting and syncs the button tab when a
    /// Tab component is present.
    /// </summary>
    public void UpdateStateMusic () {
        musicAudioSource.gameObject.SetActive(isMusicOn);

        // The Tab component is optional on the button.
        if (btnMusic.GetComponent<Tab>() != null) {
            btnMusic.GetComponent<Tab>().TabSetActive(isMusicOn);
        }

        if (isMusicOn) {
            musicAudioSource.Play();
        }
    }

    public void ShowFireworks () {
        for (int i = 0; i < fireworksParticles.Length; i++) {
            fireworksParticles[i].Play();
        }
    }

    public void HideFireworks () {
        for (int i = 0; i < fireworksParticles.Length; i++) {
            fireworksParticles[i].Clear(true);            
        }
    }

    /// <summary>
    /// Marks the offer as used for this round; Init clears the flag again on the next round.
    /// </summary>
    private void OpenSecondChanceWindow() {
        isWasSecondChanceShowAtThisRound = true;
        secondChanceWindow.SetActive(true);        
        tweenFill.ResetToBeginning();
        tweenFill.PlayForward();
    }

    /// <summary>
    /// Resumes play from where the ball lost, telling the losing block and the ball to recover, and
    /// closes both windows.
    /// </summary>
    public void ActivateSecondChance () {
        isStarted = true;
        gameOverWindowLose.SetActive(false);
        loseBlock.SecondChanceWasActivated();
        ball.SecondChanceWasActivated();
        secondChanceWindow.SetActive(false);
    }

    /// <summary>
    /// The second-chance offer needs all of these: not yet shown this round, level 3 or higher, at
    /// least 6 blocks passed, and the indicator reporting available.
    /// </summary>
    private bool IsNeedShowSecondChanceWindow () {
        // The indicator is refreshed before any early return, so it stays current even when the
        // answer is false.
        helixSecondChanceTBI.UpdateIndicator();
        if (isWasSecondChanceShowAtThisRound) {
            return false;
        }
        if (currentLevel <= 2) {
            return false;
        }
        if (blocksWasPassed <= 5) {
            return false;                
        }

        if (!helixSecondChanceTBI.available) {
            return false;
        }

        return true;       
    }

    public void SecondChanceDeclined () {
        secondChanceWindow.SetActive(false);        
    }

    /// <summary>
    /// Acts only while the select button is visible, so taps after the first do nothing here.
    /// </summary>
    public void GameTap() {        
        if (btnOpenSelect.activeSelf) {
            isStarted = true;
            btnOpenSelect.SetActive(false);
        }
    }

    /// <summary>
    /// Switches the ball away from the palette colour. The texture picks a material. The colour
    /// picks either a solid colour or, past the end of S2_colors, a gradient. The items value then
    /// chooses what decorates the sphere.
    /// </summary>
    public void UserCustomize(int _texture, int _color, int _items) {
        isNeedUseBasicColor = false;

        SetBallModel(0);
        SetMaterial (BroSelect.Instance.GetMaterialLizunWhiteMode4(_texture));                       
        // Values past the solid colours pick gradients: with 12 colours, value 14 picks gradient
        // 2, and the material tint goes to white so the texture shows.
        if (_color < SlimeMaker.Instance.S2_colors.Length) {            
            SetColor(SlimeMaker.Instance.S2_colors[_color]);
        } else {
            ball.mr.material.mainTexture = SlimeMaker.Instance.GetS2Gradient(_color - SlimeMaker.Instance.S2_colors.Length).texture;
            ball.mr.material.color = Color.white;
            ball.SetBasicColor(Color.white);
        }

        // -1 means no items. Other values below 100 are 2D sprites, with negative values using
        // random tints. Values of 100 and above pick 3D prefab value - 100.
        if (_items == -1) {
            return;
        }

        // Example: 105 chooses 3D prefab 5.
        if (_items < 100) {
            var prefab = SwimmingObjectsController.Instance.Get2DPrefab();
            var sprite = SwimmingObjectsController.Instance.Get2dSprite(_items);
            if (_items < 0) {
                Spawn2DItems(prefab, sprite, true);
            } else {
                Spawn2DItems(prefab, sprite, false);
            }            
        } else {
            var prefab = SwimmingObjectsController.Instance.Get3DPrefab(_items - 100);
            Spawn3DItems(prefab);
        }
    }

    /// <summary>
    /// Puts one copy of the sprite prefab on every sphere point at a fifth of its scale.
    /// </summary>
    private void Spawn2DItems (GameObject _prefab, Sprite _sprite, bool isRandomColor) {
        for (int i = 0; i < pointsOnSphere.Length; i++) {
            var go = Instantiate(_prefab, pointsOnSphere[i]);
            // Disabling SwimmingObject keeps each copy fixed at its point instead of being moved
            // by that script.
            go.GetComponent<SwimmingObject>().enabled = false;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = go.transform.localScale * 0.2f;
            go.GetComponent<SpriteRenderer>().sprite = _sprite;
            if (isRandomColor) {
                go.GetComponent<SpriteRenderer>().color = SwimmingObjectsController.Instance.randomColors[Random.Range(0, SwimmingObjectsController.Instance.randomColors.Length)];
            }
        }
    }

    /// <summary>
    /// Same placement as the 2D items, but at a tenth of the prefab's scale.
    /// </summary>
    private void Spawn3DItems(GameObject _prefab) {
        for (int i = 0; i < pointsOnSphere.Length; i++) {
            var go = Instantiate(_prefab, pointsOnSphere[i]);
            go.GetComponent<SwimmingObject>().enabled = false;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = go.transform.localScale * 0.1f;
        }
    }

    private void ClearObjectsOnSphere() {
        for (int i = 0; i < pointsOnSphere.Length; i++) {
            NGUITools.DestroyChildren(pointsOnSphere[i]);
        }
    }

    /// <summary>
    /// Uses the level just won, since LevelUp has already run. Levels up to 6 show an ad on
    /// multiples of 3 (3 and 6). Levels 7 to 49 show one on even levels. Level 50 and above always
    /// show one.
    /// </summary>
    private bool IsNeedShowIntBanner () {
        if (currentLevel - 1 <= 6) {
            if ((currentLevel - 1) % 3 == 0) {
                return true;
            } else {
                return false;
            }
        } else {
            if (currentLevel - 1 >= 50) {
                return true;
            } else {
                if ((currentLevel - 1) % 2 == 0) {
                    return true;
                } else {
                    return false;
                }
            }
        }
    }

    public void SetBallModel (int _index) {
        ball.SetModel(_index);
    }

    public void SetMaterial (Material _material) {
        ball.mr.material = _material;
    }

    /// <summary>
    /// The ball's basic colour is read back from the material, so it matches what was actually
    /// applied.
    /// </summary>
    public void SetColor (Color _color) {
        ball.mr.material.color = _color;
        ball.SetBasicColor(ball.mr.material.color);
    }

    /// <summary>
    /// Applies a ready-made ball: it clears sphere items, sets the model and material, then uses
    /// either the given colour or the current level palette, and resumes play.
    /// </summary>
    public void SelectPreparedBall(int _ballModelIndex, Material _material, Color _color, bool _isNeedUseBasicColor) {
        isNeedUseBasicColor = _isNeedUseBasicColor;
        ClearObjectsOnSphere();
        SetBallModel(_ballModelIndex);
        if (_material != null) {
            SetMaterial(_material);
        }        
        if (!isNeedUseBasicColor) {
            SetColor(_color);
        } else {
            ColorsSettings.Instance.ApplyCurrentSettings();
        }        
        isStarted = true;
        ballSelect.SetActive(false);
        MakeContainersSetActive(false);
    }

    /// <summary>
    /// Sets this game's containers and HelixHelper's own container list to the same state.
    /// </summary>
    public void MakeContainersSetActive (bool _active) {
        foreach (var mk_containter in makeContainers) {
            mk_containter.SetActive(_active);
        }

        HelixHelper.Instance.MakeContainersSetActive(_active);
    }

    /// <summary>
    /// Each crystal collected grants one unit of custom currency and is destroyed.
    /// </summary>
    public void TakeCrystal (GameObject crystal) {
        if (CustomCurrencyData.Instance) {
            CustomCurrencyData.Instance.AddCustomCurrency(1, true);
        }
        Destroy(crystal);
    }

    public void ShowIntBanner () {
        if (AdMob.Instance) {
            AdMob.Instance.ShowInterstitialBanner();
        }        
    }
}
