using UnityEngine;

/// <summary>
/// A button with an on and an off look.
/// </summary>
public class Tab : MonoBehaviour {

    public GameObject onLook;
    public GameObject offLook;

    public void TabSetActive(bool _active) {
        onLook.SetActive(_active);
        offLook.SetActive(!_active);
    }
}
