/*
 * Holds the single instance and a runtime showing flag, true at start.
 */
using UnityEngine;

public class RateDialog : MonoBehaviour {

    public static RateDialog Instance;

    public bool canShowInRuntime = true;

    private void Awake() {
        Instance = this;
    }
}
