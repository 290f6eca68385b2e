/*
 * Keeps the camera at a fixed height above its target, moving only downward.
 */
using UnityEngine;

/// <summary>
/// Follows the ball down the tower, never up.
/// </summary>
public class HelixCamera : MonoBehaviour {

    public static HelixCamera Instance;

    public Transform target;
    Vector3 startPosition;
    float offsetY;

    private void Awake() {
        Instance = this;
        startPosition = transform.position;
        offsetY = transform.position.y - target.position.y;
    }

    private void Update() {
        // Example: with offsetY 5, a ball at 10 puts the camera at 15; a fall to 8 brings it to
        // 13, and a bounce back to 9 leaves it there.
        if (target.position.y + offsetY < transform.position.y) {
            transform.position = new Vector3(transform.position.x, target.position.y + offsetY, transform.position.z);
        }
    }

    public void Reset() {
        transform.position = startPosition;
    }
}
