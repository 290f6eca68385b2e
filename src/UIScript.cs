/*
 * Captures the screen while selected UI elements are hidden: SaveNewPhotoByIndex starts
 * TakeScreen, which switches the elements off, reads the frame into a texture and switches them
 * back on.
 */
using UnityEngine;
using System.Collections;
public class UIScript : MonoBehaviour
{
    public static UIScript Instance;
    
    GameScript_Photo GS;

    public GameObject captureButton;
    public GameObject[] swichableUIElements;

    bool lastSaveButtonState;

    Texture basePhotoTexture;

    public int currentPhotoIndex;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        GS = GameScript_Photo.Instance;
    }

    /// <summary>
    /// The argument is applied directly as the active state, so false hides the elements and true
    /// shows them.
    /// </summary>
    void SwitchOffObjects(bool active)
    {
        foreach (GameObject item in swichableUIElements)
        {
            item.SetActive(active);
        }
    }

    public void BasePhotoTexture(Texture _texture)
    {
        basePhotoTexture = _texture;
    }

    public void SaveNewPhotoByIndex()
    {
        StartCoroutine(TakeScreen());
    }

    public IEnumerator TakeScreen()
    {
        SwitchOffObjects(false);
        // Waiting for the end of the frame lets the frame without the hidden elements finish
        // rendering before ReadPixels reads it.
        yield return new WaitForEndOfFrame();

        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();
        Destroy(screenTexture);
        SwitchOffObjects(true);
    }
}
