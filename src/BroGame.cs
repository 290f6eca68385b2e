using UnityEngine;

/// <summary>
/// The main slime game: the slime on screen and its settings button.
/// </summary>
public class BroGame : MonoBehaviour {

    public static BroGame Instance;

    public GameObject activeGameItem;
    public GameObject btnSettingsUI;

    private void Awake() {
        Instance = this;
    }

    public void SettingsWasChanged() {
        MeshDeformer.Instance.springForce = SlimeSettings.Instance.currentSettings.springForce;
        MeshDeformer.Instance.sqrMagn_stopFollowToFingerLength = SlimeSettings.Instance.currentSettings.followFinger;
    }
}
