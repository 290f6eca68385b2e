/*
 * Keeps each made slime as PlayerPrefs keys: a UserSlime_n flag plus its _texture, _color, _items
 * and _setting values, with UserSlimes_Count as the next free n. SetMakeMode and SaveSlime both
 * end in AddUserSlime, which reads those keys back into a UserSlime entry. Selling clears only the
 * flag, and indices are never reused.
 */
using UnityEngine;

/// <summary>
/// Saves the slimes made in the maker in PlayerPrefs, lists them as UserSlime entries under the
/// current mode's userSlimesParent, and sells them.
/// </summary>
public class SlimeMaker : MonoBehaviour {

    public static SlimeMaker Instance;

    /// <summary>
    /// Indexed by (int)MakeMode, so it needs one entry per mode, in enum order.
    /// </summary>
    public SettingsForMakeMode[] settingsForMakeMode;
    public MakeMode currentMakeMode;

    [Header("Looks")]
    public Color[] S2_colors;
    public Sprite[] S2_gradients;
    public Sprite[] textureSprites;
    public GameObject userSlimePrefab;

    [Header("Sell")]
    public GameObject windowSelling;
    public UILabel sellPriceLabel;
    public int sellPrice = 100;
    /// <summary>
    /// Set by OpenWindowSelling; BtnSellYes needs it set first.
    /// </summary>
    UserSlime slimeForSell;

    private void Awake() {
        Instance = this;
    }

    public Sprite GetS2Gradient(int _index) {
        return S2_gradients[_index];
    }

    /// <summary>
    /// Sets the make mode and lists the saved slimes anew under that mode's userSlimesParent.
    /// </summary>
    public void SetMakeMode(MakeMode _mode) {
        currentMakeMode = _mode;
        Transform parent = settingsForMakeMode[(int)_mode].userSlimesParent;
        NGUITools.DestroyChildren(parent);
        // The count is read on each pass; sold slimes keep their index with the flag at 0 and are
        // skipped.
        for (int i = 0; i < PlayerPrefs.GetInt("UserSlimes_Count", 0); i++) {
            if (PlayerPrefs.GetInt("UserSlime_" + i, 0) == 1) {
                AddUserSlime(i, parent);
            }
        }
    }

    /// <summary>
    /// Keeps a made slime and lists it.
    /// </summary>
    public void SaveSlime(int _texture, int _color, int _items, int _settingNum) {
        // Example: with a count of 3, the new slime takes index 3 and the count becomes 4.
        int index = PlayerPrefs.GetInt("UserSlimes_Count", 0);
        PlayerPrefs.SetInt("UserSlimes_Count", index + 1);
        PlayerPrefs.SetInt("UserSlime_" + index, 1);
        PlayerPrefs.SetInt("UserSlime_" + index + "_texture", _texture);
        PlayerPrefs.SetInt("UserSlime_" + index + "_color", _color);
        PlayerPrefs.SetInt("UserSlime_" + index + "_items", _items);
        PlayerPrefs.SetInt("UserSlime_" + index + "_setting", _settingNum);
        AddUserSlime(index, settingsForMakeMode[(int)currentMakeMode].userSlimesParent);
    }

    void AddUserSlime(int _indexPP, Transform _parent) {
        string key = "UserSlime_" + _indexPP;
        // Missing keys read as 0.
        int texture = PlayerPrefs.GetInt(key + "_texture"), color = PlayerPrefs.GetInt(key + "_color"), items = PlayerPrefs.GetInt(key + "_items");
        var slime = Instantiate(userSlimePrefab, _parent).GetComponent<UserSlime>();
        slime.SetSlimeSettings(texture, color, items, PlayerPrefs.GetInt(key + "_setting"), _indexPP);
        // Example: with 8 plain colours, color 9 is gradient 1 and the entry's colour is white.
        bool isGradient = color >= S2_colors.Length;
        // No 2D sprite is shown for no items (-1) or for a 3D item (100 and up).
        Sprite item = items == -1 || items >= 100 ? null : SwimmingObjectsController.Instance.Get2dSprite(items);
        // The last flag is true for items below -1, the ones BroSelect.LoadGame tints at random.
        slime.SetSlime(textureSprites[texture], isGradient ? Color.white : S2_colors[color], item, items < -1);
        slime.SetGradient(isGradient ? GetS2Gradient(color - S2_colors.Length) : null);
    }

    public void OpenWindowSelling(UserSlime _slime) {
        slimeForSell = _slime;
        sellPriceLabel.text = sellPrice + "";
        windowSelling.SetActive(true);
    }

    /// <summary>
    /// Yes in the sell window: pays the coins and forgets the slime.
    /// </summary>
    public void BtnSellYes() {
        windowSelling.SetActive(false);
        // Only the flag goes to 0; the other keys and the count stay.
        PlayerPrefs.SetInt("UserSlime_" + slimeForSell.currentIndexPP, 0);
        RewardedVideoController.Instance.AddCurrency(sellPrice, true);
        slimeForSell.SlimeWasSell();
    }
}

[System.Serializable]
public class SettingsForMakeMode {
    public GameObject makerContainer;
    public Transform userSlimesParent;
    public Transform progressBarPosition;
}
