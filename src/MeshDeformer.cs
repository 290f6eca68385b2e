using UnityEngine;

/// <summary>
/// Sits on the slime with its SkinnedMeshRenderer and holds how the slime's mesh springs back and
/// follows the finger.
/// </summary>
public class MeshDeformer : MonoBehaviour {

    public static MeshDeformer Instance;

    public float springForce = 20f;
    public float sqrMagn_stopFollowToFingerLength = 5f;

    private void Awake() {
        Instance = this;
    }
}
