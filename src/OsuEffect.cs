using UnityEngine;

/// <summary>
/// The effect that flies from a passed point of the tracing game to the coins.
/// </summary>
public class OsuEffect : MonoBehaviour {

    public TweenPosition tweenPos;
    public SpriteRenderer spriteRenderer;

    public void ChangeColor(Color _color) {
        spriteRenderer.color = _color;
    }

    /// <summary>
    /// Flies from where it is to the given world position.
    /// </summary>
    public void SetTweenPosition(Vector3 _position) {
        Vector3 start = transform.position;
        tweenPos.from = transform.localPosition;
        transform.position = _position;
        tweenPos.to = transform.localPosition;
        transform.position = start;
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
    }
}
