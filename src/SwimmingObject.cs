using UnityEngine;

/// <summary>
/// Marks an item that swims inside the slime; it has no behaviour of its own, and the tower ball's
/// items have it disabled.
/// </summary>
public class SwimmingObject : MonoBehaviour {
}
