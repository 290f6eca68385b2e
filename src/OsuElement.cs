/*
 * Apply, run from the context menu, stores the sprite's texture and turns each child of
 * pointsParent into a point. It shifts each child's local position by half the texture size, so
 * offsets count from the lower-left corner rather than the centre.
 */
using UnityEngine;

public class OsuElement : MonoBehaviour
{
    [SerializeField]
    public GameObject pointsParent;
    [SerializeField]
    public SpriteRenderer spriteRenderer;

    public Texture2D texture2D;

    public Vector3[] points;

    [ContextMenu("Apply")]
    public void Apply()
    {
        texture2D = spriteRenderer.sprite.texture;

        points = new Vector3[pointsParent.transform.childCount];

        for (int i = 0; i < points.Length; i++)
        {
            points[i] = pointsParent.transform.GetChild(i).localPosition + new Vector3(texture2D.width / 2f, texture2D.height / 2f, 0f);
        }
    }
}
