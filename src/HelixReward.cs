using UnityEngine;

/// <summary>
/// The coins popup shown for a thrown block; it removes itself after lifeTime.
/// </summary>
public class HelixReward : MonoBehaviour {

    public UILabel label;
    public float lifeTime = 1f;

    private void Start() {
        Destroy(gameObject, lifeTime);
    }

    public void ChangeText(string _text) {
        label.text = _text;
    }
}
