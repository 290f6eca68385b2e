/*
 * Represents one saved slime in a list by storing its texture, color, item and setting indices
 * along with a PlayerPrefs index. It displays the matching sprites and, when pressed, either loads
 * the slime into the game for the current make mode or opens the sell window. After SlimeWasSell
 * disables the component, LoadSlime and BtnSell both stop responding.
 */
using UnityEngine;

public class UserSlime : MonoBehaviour
{
    public UI2DSprite spriteUI;
    public UI2DSprite gradientSpriteUI;
    public UI2DSprite[] itemsUI;


    [Header("Settings")]
    public int currentTexture;
    public int currentColor;
    public int currentItems;
    public int currentSettingNum;
    public int currentIndexPP;

    [Header("Sell")]
    public TweenAlpha tweenSell;

    public void SetSlimeSettings(int _texture, int _color, int _items, int _currentSettingNum, int _indexPP)
    {
        currentTexture = _texture;
        currentColor = _color;
        currentItems = _items;
        currentSettingNum = _currentSettingNum;
        currentIndexPP = _indexPP;
    }

    public void SetSlime(Sprite _spriteTex, Color _color, Sprite _spriteItem, bool isNeedChangeColor)
    {
        spriteUI.sprite2D = _spriteTex;
        spriteUI.color = _color;
        foreach (UI2DSprite item in itemsUI)
        {
            item.sprite2D = _spriteItem;
            // Random.Range with ints excludes the upper bound, so the index stays within
            // randomColors, and each item gets its own pick.
            if (isNeedChangeColor) item.color = SwimmingObjectsController.Instance.randomColors[Random.Range(0, SwimmingObjectsController.Instance.randomColors.Length)];
        }
    }

    public void LoadSlime()
    {
        // The check guards the whole switch, and make modes other than the two listed do nothing.
        if (enabled)
        switch (SlimeMaker.Instance.currentMakeMode)
        {
            case MakeMode.M0_JustSlime:
                BroSelect.Instance.LoadGame_Mode4(currentTexture, currentColor, currentItems, currentSettingNum);
                break;
            case MakeMode.M1_HelixBall:
                HelixGame.Instance.BtnPlayInMaker(currentTexture, currentColor, currentItems);
                break;
        }
    }

    public void SetGradient(Sprite _gradientSprite)
    {
        if (_gradientSprite != null)
        {
            // A null sprite hides the gradient layer instead of showing an empty one.
            gradientSpriteUI.gameObject.SetActive(true);
            gradientSpriteUI.sprite2D = _gradientSprite;
        }
        else gradientSpriteUI.gameObject.SetActive(false);
    }

    public void BtnSell()
    {
        if (enabled)
        {
            SlimeMaker.Instance.OpenWindowSelling(this);
        }
    }

    public void SlimeWasSell()
    {
        // Resetting first lets the sell tween replay from its start each time.
        tweenSell.ResetToBeginning();
        tweenSell.PlayForward();
        enabled = false;
    }
}
