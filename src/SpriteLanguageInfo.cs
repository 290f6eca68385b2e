using UnityEngine;

/// <summary>
/// A sprite widget with its English and Russian sprites.
/// </summary>
[System.Serializable]
public class SpriteLanguageInfo {

    public UI2DSprite sprite;
    public Sprite englishSprite;
    public Sprite russianSprite;

    public void ApplyEnglishLanguage() {
        sprite.sprite2D = englishSprite;
    }

    public void ApplyRussianLanguage() {
        sprite.sprite2D = russianSprite;
    }
}
