using UnityEngine;

public static class TextureExtensions {

    /// <summary>
    /// Fills the rectangle with the colour; call Apply afterwards.
    /// </summary>
    public static void DrawFilledRectangle(this Texture2D _texture, Rect _rect, Color _color) {
        var colors = new Color[(int)_rect.width * (int)_rect.height];
        for (int i = 0; i < colors.Length; i++) {
            colors[i] = _color;
        }
        _texture.SetPixels((int)_rect.x, (int)_rect.y, (int)_rect.width, (int)_rect.height, colors);
    }
}
