using UnityEngine;

/// <summary>
/// The items that swim in the slime: their prefabs, sprites, parents, colours and the coin sound.
/// </summary>
public class SwimmingObjectsController : MonoBehaviour {

    public static SwimmingObjectsController Instance;

    public Transform parent2dItems;
    public Transform parent3dItems;
    public AudioSource coinSound;
    public Color[] randomColors;

    public GameObject prefab2D;
    public Sprite[] sprites2D;
    public GameObject[] prefabs3D;

    private void Awake() {
        Instance = this;
    }

    public GameObject Get2DPrefab() {
        return prefab2D;
    }

    /// <summary>
    /// A negative index below -1 (which means no items) is sprite -index - 2 in random colours.
    /// </summary>
    public Sprite Get2dSprite(int _index) {
        return sprites2D[_index < 0 ? -_index - 2 : _index];
    }

    public GameObject Get3DPrefab(int _index) {
        return prefabs3D[_index];
    }
}
