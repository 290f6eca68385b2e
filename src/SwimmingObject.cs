using UnityEngine;

/// <summary>
/// An item that swims inside the slime; disabled where it only decorates the tower ball.
/// </summary>
public class SwimmingObject : MonoBehaviour {
}
