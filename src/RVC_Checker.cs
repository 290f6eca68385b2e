using UnityEngine;

/// <summary>
/// Holds the rewarded video windows of the loaded scene, which HelixHelper hands on to it.
/// </summary>
public class RVC_Checker : MonoBehaviour {

    public GameObject[] rvcWindows;
}
