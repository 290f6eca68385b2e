/*
 * Fades a label out linearly over fadeTime seconds and then destroys its object. SetText must run
 * before the first Update because the label is fetched there.
 */
using UnityEngine;

public class Toast : MonoBehaviour {
    private float startTime;
    public float fadeTime = 1f;
    private UILabel label;

    // Используйте это для инициализации
    void Start()
    { 
        startTime = Time.time;
    }

    // Update вызывается один раз в кадр
    void Update()
    {
        // With fadeTime 1, alpha is 0.75 after 0.25 seconds and reaches 0 at one second.
        float alpha = 1f - (Time.time - startTime) / fadeTime;
        label.alpha = alpha;
        if (alpha <= 0f)
        {
            Destroy(this.gameObject);
        }
    }

    public void SetText(string text)
    {
        label = GetComponent<UILabel>();
        label.text = text;
    }

    public void DestroyToast()
    {
        Destroy(this.gameObject);
    }
}
