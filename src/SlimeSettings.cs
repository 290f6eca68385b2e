using UnityEngine;

/// <summary>
/// The slime's current settings and the saved presets they are loaded from.
/// </summary>
public class SlimeSettings : MonoBehaviour {

    public static SlimeSettings Instance;

    public SlimeSetting currentSettings;
    public SlimeSetting[] settings;

    private void Awake() {
        Instance = this;
    }
}

[System.Serializable]
public struct SlimeSetting {
    public float springForce;
    public float followFinger;
}
