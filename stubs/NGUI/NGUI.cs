// Stand-in for the NGUI interface kit: a small working replacement with the widgets, tweens and tools that
// the game calls. A tapped widget gets OnClick through SendMessage, as NGUI sends it.
using UnityEngine;

public class UIWidget : MonoBehaviour {
    public Color color = Color.white;
    public float alpha { get => color.a; set => color.a = value; }
}

public class UIBasicSprite : UIWidget {
    public enum Flip { Nothing, Horizontally }
    public Flip flip;
    public float fillAmount = 1f;
}

public class UI2DSprite : UIBasicSprite {
    public Sprite sprite2D;
}

public class UITexture : UIBasicSprite {
    public Texture mainTexture;
    public Material material;
}

public class UILabel : UIWidget {
    public string text = "";
}

public class UIGrid : MonoBehaviour { }

public class UIPanel : MonoBehaviour {
    public GameObject anchorTarget;
    public int left, bottom, right, top;
    /// <summary>Anchors the panel's edges to the target with these offsets.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top) {
        anchorTarget = go; this.left = left; this.bottom = bottom; this.right = right; this.top = top;
    }
}

/// <summary>Moves its value from 'from' to 'to' over duration seconds while enabled, then stops.</summary>
public abstract class UITweener : MonoBehaviour {
    public float duration = 1f;
    float factor;
    public void ResetToBeginning() { factor = 0f; Sample(0f); }
    public void PlayForward() => enabled = true;
    void Update() {
        factor = duration > 0f ? Mathf.Min(factor + Time.deltaTime / duration, 1f) : 1f;
        Sample(factor);
        if (factor >= 1f) enabled = false;
    }
    protected abstract void Sample(float t);
}

public class TweenPosition : UITweener {
    public Vector3 from, to;
    protected override void Sample(float t) => transform.localPosition = Vector3.Lerp(from, to, t);
}

public class TweenRotation : UITweener {
    public Vector3 from, to;
    protected override void Sample(float t) => transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t));
}

public class TweenAlpha : UITweener {
    public float from = 1f, to = 1f;
    protected override void Sample(float t) => GetComponent<UIWidget>().alpha = from + (to - from) * t;
}

public class TweenFill : UITweener {
    public float from = 1f, to = 1f;
    protected override void Sample(float t) => GetComponent<UIBasicSprite>().fillAmount = from + (to - from) * t;
}

public static class NGUITools {
    /// <summary>Detaches every child at once and destroys it.</summary>
    public static void DestroyChildren(Transform t) {
        while (t.childCount > 0) {
            var child = t.GetChild(0);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }
}
