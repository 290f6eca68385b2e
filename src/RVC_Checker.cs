using UnityEngine;

/// <summary>
/// Holds the windows of the loaded scene that the rewarded video controller checks.
/// </summary>
public class RVC_Checker : MonoBehaviour {

    public GameObject[] rvcWindows;
}
