using UnityEngine;

/// <summary>
/// The photo mode's game script.
/// </summary>
public class GameScript_Photo : MonoBehaviour {

    public static GameScript_Photo Instance;

    private void Awake() {
        Instance = this;
    }
}
