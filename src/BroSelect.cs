/*
 * Drives the select screens: it shows and takes a prepared tower ball, and it loads a saved
 * slime's texture, colour and swimming items into the main game. Other scripts reach it through
 * the static Instance set in Awake. It reaches HelixGame, BroGame, MeshDeformer, SlimeMaker,
 * SlimeSettings and SwimmingObjectsController the same way, so those must have woken before
 * LoadGame runs. LoadGame_Mode4 applies a saved setting first and then runs LoadGame.
 */
using UnityEngine;

/// <summary>
/// The slime and ball selection: the prepared tower balls, and loading a slime into the main game.
/// </summary>
public class BroSelect : MonoBehaviour {

    public static BroSelect Instance;

    public GameObject selectContainer;
    public GameObject[] selects;

    [Header("Helix Balls")]
    public GameObject helixBallsSelect;
    public PreparedBall[] preparedBalls;

    [Header("Main Game")]
    public Material[] materialsLizunWhiteMode4;
    /// <summary>
    /// How many copies of the chosen item LoadGame places; 0 or less places none.
    /// </summary>
    public int itemsCount = 5;

    private void Awake() {
        Instance = this;
    }

    public void ShowSelectHelixBall() {
        helixBallsSelect.SetActive(true);
    }

    /// <summary>
    /// The player picked one of the prepared balls.
    /// </summary>
    public void SelectHelixBall(int _index) {
        // _index must lie within preparedBalls, or this read throws before anything is hidden.
        var ball = preparedBalls[_index];
        helixBallsSelect.SetActive(false);
        HelixGame.Instance.SelectPreparedBall(ball.model, ball.material, ball.color, ball.isNeedUseBasicColor);
    }

    public void CloseSelects() {
        foreach (var select in selects) {
            select.SetActive(false);
        }
        helixBallsSelect.SetActive(false);
    }

    public Material GetMaterialLizunWhiteMode4(int _texture) {
        return materialsLizunWhiteMode4[_texture];
    }

    /// <summary>
    /// Loads the main game's slime with the same encoding as HelixGame.BtnPlayInMaker: a color index
    /// past the plain colors selects a gradient; items -1 is none, below 100 are 2D, from 100 3D.
    /// </summary>
    public void LoadGame(int _texture, int _color, int _items) {
        CloseSelects();
        selectContainer.SetActive(false);
        BroGame.Instance.activeGameItem.SetActive(true);

        // The slime's look lives on the SkinnedMeshRenderer beside MeshDeformer's instance; its
        // material is swapped for the chosen texture's before a colour is set on it.
        var slimeMaterial = MeshDeformer.Instance.GetComponent<SkinnedMeshRenderer>();
        slimeMaterial.material = GetMaterialLizunWhiteMode4(_texture);
        var maker = SlimeMaker.Instance;
        if (_color < maker.S2_colors.Length) {
            slimeMaterial.material.color = maker.S2_colors[_color];
        } else {
            // Example: with 8 plain colours, _color 10 uses gradient 2 as the main texture.
            slimeMaterial.material.mainTexture = maker.GetS2Gradient(_color - maker.S2_colors.Length).texture;
            slimeMaterial.material.color = Color.white;
        }

        var swimming = SwimmingObjectsController.Instance;
        // Both item parents are emptied before the -1 check, so picking no items also clears the
        // items from an earlier load.
        NGUITools.DestroyChildren(swimming.parent2dItems);
        NGUITools.DestroyChildren(swimming.parent3dItems);
        if (_items == -1) {
            return;
        }
        for (int i = 0; i < itemsCount; i++) {
            if (_items < 100) {
                var item = Instantiate(swimming.Get2DPrefab(), swimming.parent2dItems).GetComponent<SpriteRenderer>();
                item.sprite = swimming.Get2dSprite(_items);
                // Only negatives other than -1 reach here, and each copy then gets its own random
                // tint from randomColors.
                if (_items < 0) {
                    item.color = swimming.randomColors[Random.Range(0, swimming.randomColors.Length)];
                }
            } else {
                // Example: _items 103 spawns itemsCount copies of 3D prefab 3.
                Instantiate(swimming.Get3DPrefab(_items - 100), swimming.parent3dItems);
            }
        }
    }

    public void LoadGame_Mode4(int _texture, int _color, int _items, int _settingNum) {
        // _settingNum indexes SlimeSettings.settings; that entry is made current and BroGame is
        // told before the looks are loaded.
        SlimeSettings.Instance.currentSettings = SlimeSettings.Instance.settings[_settingNum];
        BroGame.Instance.SettingsWasChanged();
        LoadGame(_texture, _color, _items);
    }
}

/// <summary>
/// One choice in the helix ball select, handed field by field to HelixGame.SelectPreparedBall.
/// </summary>
[System.Serializable]
public class PreparedBall {
    public int model;
    public Material material;
    public Color color;
    public bool isNeedUseBasicColor;
}
