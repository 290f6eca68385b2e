/*
 * Holds the colour schemes and, when HelixGame is set to use the basic colour, gives it the
 * current scheme's ball colour.
 */
using UnityEngine;

/// <summary>
/// The tower's colour schemes: the parts' colour and the ball's basic colour.
/// </summary>
public class ColorsSettings : MonoBehaviour {

    public static ColorsSettings Instance;

    public ColorSetting[] colorSettings;
    public int currentSettings;
    public Material basicTransparentMaterial;

    private void Awake() {
        Instance = this;
    }

    public void SetSettings(int _index) {
        currentSettings = _index;
        ApplyCurrentSettings();
    }

    public void ApplyCurrentSettings() {
        // colorSettings is indexed only inside this check, so a bad index fails only while
        // HelixGame uses the basic colour; partColor is not read here.
        if (HelixGame.Instance.isNeedUseBasicColor) {
            HelixGame.Instance.SetColor(colorSettings[currentSettings].ballColor);
        }
    }
}

[System.Serializable]
public class ColorSetting {
    public Color partColor;
    public Color ballColor;
}
