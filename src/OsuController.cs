/*
 * Runs a tracing mini-game over the slime. Shape sprites are stamped into a shared texture drawn
 * by an extra slime material, and one touch must pass over every point of a shape before its life
 * runs out. BtnGame starts and stops the game, and Init prepares the slime, texture and counters.
 * Each frame Update drains the timer, animates the progress bar and maps the pointer to texture
 * pixels. It then runs UpdateGame for hits and misses and UpdateElements for each shape's fade-in,
 * life and fade-out. Successes pay currency and raise the level, while misses and an empty timer
 * take progress away.
 */
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using Pet;
using UnityEngine;

public class OsuController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened controller.
    /// </summary>
    public static OsuController Instance;
    public bool isStarted = false;

    [Header("Material and Texture")]
    public Material osuMat;
    public Texture2D osuTex;
    
    [Header("Elements Prefabs")]
    public bool isPrefabsInit = false;
    public string prefabsPathPrefix;
    public GameObject[] osuElementsPrefabs;
    
    [Header("Elements")]
    public List<OsuElementInGame> elements;

    [Header("Mouse Positions Info")]
    public Vector3 mousePos;
    public Vector3 mousePos3;

    [Header("Color")]
    public Color currentColor;
    public Color[] randomColors;

    [Header("Indent")]
    public Indent indent;
    
    [Header("Effect Pass Point")]
    public bool isEnablePassEffect;
    public GameObject passEffectPrefab;
    public Transform slime;
    public Transform effectsParent;
    public Transform endPositionEffect;

    [Header("Coin Volume")]
    public float coinVolumeInGame;
    /// <summary>
    /// Coin sound volume saved when the game starts and restored when it stops.
    /// </summary>
    float basicCoinVolume;

    [Header("Reward")]
    public int[] rewardForOneElement;
    int __currentLevel;
    public int currentLevel
    {
        get { return __currentLevel; }
        // Setting the level shows that level's reward, clears progress through currentElements and
        // reports the level to achievements, so the currentElements setter runs on every level
        // change.
        set
        {
            __currentLevel = value;
            currentRewardLabelUI.text = "+ " + rewardForOneElement[currentLevel]; 
            currentElements = 0;
            if (AchieveManager.Instance != null)
                AchieveManager.Instance.SetLevel(AchieveManager.TypeAchive.OsuLevelReached, __currentLevel);
        }
    }
    int __currentElements;
    public int currentElements
    {
        get { return __currentElements; }
        set
        {
            __currentElements = value;
            // Overall progress counts finished levels as whole numbers plus the fraction of the
            // current one. At level 2 with 3 of 6 shapes it is 1 + 0.5 = 1.5, and the bar shows
            // 0.5 through the modulo in Update.
            fillAmountCountElementsBar = (currentLevel - 1) + (float)__currentElements / countElementsForNextLevel[currentLevel];
            // Reaching the exact count calls LevelUp, which below the top level resets the count
            // to 0 through the level setter.
            if (__currentElements == countElementsForNextLevel[currentLevel])
            {
                LevelUp();
            }
        }
    }
    public int[] countElementsForNextLevel;
    float fillAmountCountElementsBar;
    float currentFillAmountCountElementsBar;
    bool isNeedFullFillAndReset;
    bool isFillAmountUp;
    public float fillAmountBasicSpeed;
    float curFillAmountSpeed;

    [Header("Time")]
    float __currentTimer;
    public float currentTimer
    {
        get { return __currentTimer; }
        set
        {
            __currentTimer = Mathf.Clamp(value, 0f, maxTimer);
            // On each set the bar moves part of the way toward the clamped ratio, by deltaTime
            // times 5, instead of jumping to it.
            bar_Timer.fillAmount += ((__currentTimer / maxTimer) - bar_Timer.fillAmount) * Time.deltaTime * 5f;
        }
    }
    public float maxTimer;
    public float timerUpSuccess;
    /// <summary>
    /// Cooldown between miss penalties; Update counts it down, and a penalized miss restarts it at
    /// failTime.
    /// </summary>
    public float failTimer;

    [Header("UI")]
    public GameObject gameWidgetUI;
    public UI2DSprite bar_CountElementsUI;
    public UI2DSprite bar_Timer;
    public UILabel currentRewardLabelUI;

    [Header("Button Game")]
    public Tab btnGameUI;

    [Header("Tutorial")]
    public GameObject tutorialObject;
    bool isTutorial = false;
    bool wasIncomplete;

    [Header("Size")]
    public int SizeX = 512;
    public int SizeY = 512;
    /// <summary>
    /// Squared pixel radius for a hit on a point; 225 means within 15 texture pixels.
    /// </summary>
    public float maxSqrDistanceSuccess = 225f;

    [Header("Time")]
    public float formationTime = 0.3f;
    public float destroyTime = 0.3f;
    public float lifeTime = 3f;
    public float failTime = 1f;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        gameWidgetUI.SetActive(false);
    }


    void ClearOsuTex()
    {
        osuTex.DrawFilledRectangle(new Rect(0f, 0f, osuTex.width, osuTex.height), Color.clear);
        osuTex.Apply();
    }

    public void BtnGame()
    {
        if (isStarted)
        {
            isStarted = false;

            ClearOsuTex();
            elements = new List<OsuElementInGame>();
            ChangeMaterialAlpha(0f);

            // Stopping clears the texture, hides the shape layer with zero alpha and returns the
            // coin sound to its saved volume.
            SwimmingObjectsController.Instance.coinSound.volume = basicCoinVolume;
        }
        else
        {
            Init();

            // The current volume is saved after Init, then replaced by the in-game level.
            basicCoinVolume = SwimmingObjectsController.Instance.coinSound.volume;
            SwimmingObjectsController.Instance.coinSound.volume = coinVolumeInGame;
        }

        //Analytics
        if (Pet.Analytics.Instance != null)
        {
            // An OsuGame event is logged on both start and stop.
            AnalitycsEvent Event = new AnalitycsEvent(AnalitycsEventType.OsuGame.ToString());
            Pet.Analytics.Instance.AddLog(Event);
        }

        gameWidgetUI.SetActive(isStarted);
        BroGame.Instance.btnSettingsUI.SetActive(!isStarted);
        BroGame.Instance.btnSettingsUI.GetComponentInParent<UIGrid>().enabled = true;
    }

    void InitPrefabs()
    {
        osuElementsPrefabs = new GameObject[100];
        for(int i = 1; i <= 100; i++)
        {
            // Prefab names run from 1 to 100, while array slots run from 0 to 99.
            osuElementsPrefabs[i-1] = ResourcesLoader.LoadGameObject(prefabsPathPrefix + "OsuElement (" + i + ")");
        }

        isPrefabsInit = true;
    }

    public void Init()
    {
        if(isPrefabsInit == false)
        {
            InitPrefabs();
        }

        isStarted = true;

        //Reset map;
        BroSelect.Instance.LoadGame(1, 0, 0);

        //SlimeMat
        Material slimeMat = MeshDeformer.Instance.GetComponent<SkinnedMeshRenderer>().material;
        // Adds osuMat next to the slime's own material so the slime renders both.
        MeshDeformer.Instance.GetComponent<SkinnedMeshRenderer>().materials = new Material[] { slimeMat, osuMat };

        //Slime settings
        MeshDeformer.Instance.springForce = 10f;
        MeshDeformer.Instance.sqrMagn_stopFollowToFingerLength = 10f;
        SlimeSettings.Instance.currentSettings.springForce = 10f;
        SlimeSettings.Instance.currentSettings.followFinger = 10f;
        BroGame.Instance.SettingsWasChanged();

        //OsuSettings
        osuTex.Resize((int)(SizeX * ((float)Screen.width / Screen.height)), SizeY);
        ClearOsuTex();
        ChangeMaterialAlpha(0f);
        elements = new List<OsuElementInGame>();
        // The coroutine adds the first shape 0.5 seconds later.
        StartCoroutine(AddOsuElement_Cor());

        effectsParent.transform.position = slime.transform.position;
        effectsParent.transform.rotation = slime.transform.rotation;

        // The level is set first because its setter clears currentElements and refreshes the
        // reward label; the explicit 0 afterward also sets the bar target to 0.
        currentLevel = 1;
        currentElements = 0;
        currentTimer = maxTimer;
        currentFillAmountCountElementsBar = 0f;
        curFillAmountSpeed = fillAmountBasicSpeed;
    }

    IEnumerator AddOsuElement_Cor()
    {
        yield return new WaitForSeconds(0.5f);
        AddOsuElement();
    }

    void LevelUp()
    {
        // The level rises only while a reward entry exists for the next level; at the top,
        // finished shapes no longer raise it.
        if (currentLevel + 1 < rewardForOneElement.Length)
        {
            currentLevel++;
            isNeedFullFillAndReset = true;

            // From level 7 on, each level reached also grants one custom currency unit.
            if (currentLevel >= 7)
            {
                if (CustomCurrencyData.Instance)
                {
                    Pet.CustomCurrencyData.Instance.AddCustomCurrency(1, true);
                }
            }
        }
    }

    void LevelDown()
    {
        if (currentLevel > 1)
        {
            // A penalty first wipes the progress in the current level and drops a level only when
            // no progress is left; level 1 is never lowered.
            if (currentElements == 0)
            {
                currentLevel--;
            }
            else
            {
                currentElements = 0;
            }
        }
    }


    void Update()
    {
        if (isStarted == false)
            return;

        // The timer drains faster at higher levels: by 1 / 12.5 = 0.08 per second at level 1, and
        // by 1 / 8 = 0.125 at level 10.
        currentTimer -= Time.deltaTime * (1f / (13f - currentLevel * 0.5f));
        if (currentTimer <= 0f)
        {
            // An empty timer counts as a penalty and refills to maxTimer.
            LevelDown();
            currentTimer = maxTimer;
        }

        if (failTimer > 0f)
        {
            failTimer -= Time.deltaTime;
        }

        if (currentFillAmountCountElementsBar != fillAmountCountElementsBar)
        {
            if (Mathf.Abs(currentFillAmountCountElementsBar - fillAmountCountElementsBar) >= 0.01f)
            {
                isFillAmountUp = fillAmountCountElementsBar > currentFillAmountCountElementsBar;

                // The displayed progress moves toward the target at curFillAmountSpeed per second,
                // in whichever direction closes the gap.
                currentFillAmountCountElementsBar += curFillAmountSpeed * Time.deltaTime * ((isFillAmountUp) ? 1f : -1f);

                // If this step crossed the target, the direction test flips and the value snaps
                // onto the target instead of swinging back and forth.
                if (isFillAmountUp != fillAmountCountElementsBar > currentFillAmountCountElementsBar)
                {
                    currentFillAmountCountElementsBar = fillAmountCountElementsBar;
                    curFillAmountSpeed = fillAmountBasicSpeed;
                }
            }
            else
            {
                currentFillAmountCountElementsBar = fillAmountCountElementsBar;
                curFillAmountSpeed = fillAmountBasicSpeed;
            }
        }

        // Only the fraction is shown, so the bar starts empty again for each level.
        bar_CountElementsUI.fillAmount = currentFillAmountCountElementsBar % 1f;

        mousePos = Input.mousePosition;
        // The pointer is scaled from screen pixels to texture pixels; on a 1920-wide screen with a
        // 910-wide texture, x 960 becomes 455.
        mousePos3.x = mousePos.x / Screen.width * osuTex.width;
        mousePos3.y = mousePos.y / Screen.height * osuTex.height;

        UpdateGame();
        UpdateElements();
    }

    void UpdateGame()
    {
        // Hits are checked only while exactly one finger touches; the position used is the
        // Input.mousePosition mapped in Update.
        if (Input.touches.Length != 1)
            return;

        for (int i = 0; i < elements.Count; i++)
        {
            bool isMiss = true;
            for (int j = 0; j < elements[i].points.Length; j++)
            {
                // Completion is read again before each point is marked, so success fires only on
                // the point that completes the shape, and not again on later points or frames.
                wasIncomplete = elements[i].CheckIsAllPointsPassed() == false;

                if ((elements[i].points[j] - mousePos3).sqrMagnitude <= maxSqrDistanceSuccess)
                {
                    isMiss = false;

                    if (elements[i].pointsIsPassed[j] == false)
                    {
                        elements[i].pointsIsPassed[j] = true;
                    }
                }

                if (wasIncomplete)
                {
                    if (elements[i].CheckIsAllPointsPassed())
                    {
                        ElementSuccess();
                        StartDestroyElement(elements[i], true);
                    }
                }
            }

            // A frame where the finger is near none of this shape's points is a miss; the cooldown
            // limits penalties to one every failTime seconds.
            if (isMiss)
            {
                if (failTimer <= 0f)
                {
                    failTimer = failTime;
                    LevelDown();
                }
            }
        }
    }

    public void ElementSuccess()
    {
        if (isEnablePassEffect)
        {

            // Reads elements[0]. The parameterless AddOsuElement adds a shape only when the list
            // is empty, so in that flow the first element is the one just completed.
            for (int i = 0; i < elements[0].points.Length; i++)
            {
                GameObject effect = Instantiate<GameObject>(passEffectPrefab, slime);
                // Texture pixel coordinates are scaled to 20 local units under the slime; the
                // effect is then moved to effectsParent and sent toward endPositionEffect.
                effect.transform.localPosition = new Vector3((elements[0].points[i].x / osuTex.width) * 20f, (elements[0].points[i].y / osuTex.height) * 20f, 0f);
                effect.transform.SetParent(effectsParent);
                effect.transform.localScale = Vector3.one;
                effect.GetComponent<OsuEffect>().ChangeColor(currentColor);

                effect.GetComponent<OsuEffect>().SetTweenPosition(endPositionEffect.position);

                Destroy(effect, effect.GetComponent<OsuEffect>().tweenPos.duration);

                if (i + 1 == elements[0].points.Length)
                {
                    // Only the last effect schedules the payout, delayed by its tween duration so
                    // the coins arrive when the effects land.
                    StartCoroutine(AddCurrency_Cor(rewardForOneElement[currentLevel], effect.GetComponent<OsuEffect>().tweenPos.duration));

                }
            }
        }
        else
        {
            RewardedVideoController.Instance.AddCurrency(rewardForOneElement[currentLevel]);
            SwimmingObjectsController.Instance.coinSound.Play();
        }
        // Progress is counted after the reward was chosen, so a shape that causes a level-up still
        // pays at the old level's rate.
        currentElements++;

        // Success adds timerUpSuccess seconds to the clamped timer.
        currentTimer += timerUpSuccess;
    }

    /// <summary>
    /// Pays once after the delay, then plays the coin sound three times, 0.05 seconds apart.
    /// </summary>
    IEnumerator AddCurrency_Cor(int value, float time)
    {
        yield return new WaitForSeconds(time);

        RewardedVideoController.Instance.AddCurrency(value);
        SwimmingObjectsController.Instance.coinSound.Play();

        yield return new WaitForSeconds(0.05f);
        SwimmingObjectsController.Instance.coinSound.Play();

        yield return new WaitForSeconds(0.05f);
        SwimmingObjectsController.Instance.coinSound.Play();
    }

    void UpdateElements()
    {
        for (int i = 0; i < elements.Count; i++)
        {
            switch (elements[i].state)
            {
                case OsuElementState.S1_Formation:
                    elements[i].curFormationTimer -= Time.deltaTime;

                    // Fade-in: with formationTime 0.3 and 0.15 left, alpha is 1 - 0.5 = 0.5. Alpha
                    // belongs to the material, so it applies to all stamped shapes at once.
                    ChangeMaterialAlpha(1f - (elements[i].curFormationTimer / formationTime));

                    if (elements[i].curFormationTimer <= 0f)
                    {
                        elements[i].state = OsuElementState.S2_Life;
                    }
                    break;
                case OsuElementState.S2_Life:
                    elements[i].curLifeTimer -= Time.deltaTime;
                    if(elements[i].curLifeTimer <= 0f)
                    {
                        // When its life ends the shape is destroyed with isSuccess false; no level
                        // penalty is applied here.
                        StartDestroyElement(elements[i], false);
                    }
                    break;
                case OsuElementState.S3_Destroy:
                    elements[i].curDestroyTimer -= Time.deltaTime;

                    ChangeMaterialAlpha(elements[i].curDestroyTimer / destroyTime);

                    if (elements[i].curDestroyTimer <= 0f)
                    {
                        // After the fade-out the shape's pixels are erased and a new shape is
                        // added, which keeps the game cycling.
                        DestroyElement(elements[i]);
                        AddOsuElement();
                    }
                    break;
            }
        }
    }

    void ChangeMaterialAlpha(float _alpha)
    {
        osuMat.color = new Color(osuMat.color.r, osuMat.color.g, osuMat.color.b, _alpha);
    }

    void ChangeMaterialColor(Color _color, bool isIgnoreAlpha = false)
    {
        if(isIgnoreAlpha)
        {
            osuMat.color = new Color(_color.r, _color.g, _color.b, osuMat.color.a);
        }
        else
        {
            osuMat.color = _color;
        }
    }

    void StartDestroyElement(OsuElementInGame elem, bool _isSuccess)
    {
        elem.isSuccess = _isSuccess;

        if (isTutorial)
        {
            tutorialObject.SetActive(false);
            isTutorial = false;
        }
        // A shape that is already fading out keeps its running destroy timer.
        if (elem.state != OsuElementState.S3_Destroy)
        {
            elem.curDestroyTimer = destroyTime;
            elem.state = OsuElementState.S3_Destroy;
        }
    }

    void DestroyElement(OsuElementInGame elem)
    {
        if (elements.Contains(elem))
        {
            elements.Remove(elem);

            // Only alpha is zeroed inside the shape's rectangle, so the area becomes transparent
            // while its colors stay.
            var fillColorArray = osuTex.GetPixels((int)elem.spriteRect.x, (int)elem.spriteRect.y, (int)elem.spriteRect.width, (int)elem.spriteRect.height);

            for (var i = 0; i < fillColorArray.Length; i++)
            {
                fillColorArray[i].a = 0f;
            }
            osuTex.SetPixels((int)elem.spriteRect.x, (int)elem.spriteRect.y, (int)elem.spriteRect.width, (int)elem.spriteRect.height, fillColorArray);

            osuTex.Apply();
        }
        else
        {
            Debug.LogError("Element Not Find");
        }
    }

    public void AddOsuElement()
    {
        if (isStarted)
        {
            if (elements.Count == 0)
            {
                // The tutorial shows only while the saved flag is 0, sets the flag as soon as it
                // starts, and always uses the prefab in slot 1.
                if(PlayerPrefs.GetInt("OsuGameWasTutorialShow", 0) == 0)
                {
                    isTutorial = true;
                    PlayerPrefs.SetInt("OsuGameWasTutorialShow", 1);

                    tutorialObject.SetActive(true);

                    AddOsuElement(osuElementsPrefabs[1].GetComponent<OsuElement>());
                }
                else
                {
                    // Random.Range with integers excludes its maximum, so any slot from 0 to
                    // Length - 1 can be chosen.
                    AddOsuElement(osuElementsPrefabs[UnityEngine.Random.Range(0, osuElementsPrefabs.Length)].GetComponent<OsuElement>());
                }
            }
        }
    }

    public void AddOsuElement(OsuElement elem)
    {
        Texture2D tex = elem.texture2D;
        Color[] colors = tex.GetPixels();

        // The position is the sprite's lower-left corner in texture pixels, kept inside the
        // indents so the whole sprite fits.
        int posX = UnityEngine.Random.Range(indent.left,
            osuTex.width - tex.width - indent.right);
        int posY = UnityEngine.Random.Range(indent.down,
            osuTex.height - tex.height - indent.up);

        if (isTutorial)
        {
            // Tutorial shapes are centered instead.
            posX = osuTex.width / 2 - tex.width / 2;
            posY = osuTex.height / 2 - tex.height / 2;
        }

        Vector3 pos = new Vector3(posX, posY, 0f);

        osuTex.SetPixels((int)pos.x, (int)pos.y, tex.width, tex.height, colors);
        osuTex.Apply();

        // Always the first entry of randomColors.
        currentColor = randomColors[0];

        ChangeMaterialColor(currentColor);
        // The shape starts transparent, and UpdateElements fades it in during S1_Formation.
        ChangeMaterialAlpha(0f);

        OsuElementInGame newElem = new OsuElementInGame();
        newElem.spriteRect = new Rect((int)pos.x, (int)pos.y, tex.width, tex.height);
        newElem.points = new Vector3[elem.points.Length];
        newElem.pointsIsPassed = new bool[newElem.points.Length];
        for (int i = 0; i < elem.points.Length; i++)
        {
            // Prefab points are measured from the sprite corner; adding pos moves them into
            // texture space for the hit tests.
            newElem.points[i] = elem.points[i] + pos;
        }
        newElem.curLifeTimer = lifeTime;
        if (isTutorial)
        {
            // The tutorial shape gets 10 seconds of life instead of lifeTime.
            newElem.curLifeTimer = 10f;
        }
        newElem.curFormationTimer = formationTime;
        newElem.state = OsuElementState.S1_Formation;

        elements.Add(newElem);
    }
}

/// <summary>
/// Runtime state of one placed shape: its texture rectangle, hit points in texture pixels with a
/// passed flag for each, its phase and the timers for each phase.
/// </summary>
[System.Serializable]
public class OsuElementInGame
{
    public OsuElementState state;
    public bool isSuccess;

    [Header("Points")]
    public Vector3[] points;

    [Header("Points")]
    public bool[] pointsIsPassed;

    [Header("Rect")]
    public Rect spriteRect;

    public float[] startAlphaValues;

    [HideInInspector]
    public float curFormationTimer;
    [HideInInspector]
    public float curDestroyTimer;
    [HideInInspector]
    public float curLifeTimer;

    /// <summary>
    /// Returns true for an empty points array, since no point is left unpassed.
    /// </summary>
    public bool CheckIsAllPointsPassed()
    {
        for (int i = 0; i < pointsIsPassed.Length; i++)
        {
            if (!pointsIsPassed[i])
            {
                return false;
            }
        }
        return true;
    }
}

/// <summary>
/// Margins in texture pixels that keep placed shapes away from each edge.
/// </summary>
[System.Serializable]
public class Indent
{
    public int up;
    public int down;
    public int left;
    public int right;
}
