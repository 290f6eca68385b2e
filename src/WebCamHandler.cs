/*
 * Shows a device camera feed on the UITexture of this object. Start asks for camera permission
 * and, if it is granted and disableOnStart is off, creates and plays a WebCamTexture. OnEnable and
 * OnDisable then resume and stop that texture, and SwitchModeCamera toggles between the first two
 * listed devices.
 */
using UnityEngine;
using System.Collections;

public class WebCamHandler : MonoBehaviour {

    public static WebCamHandler Instance;

    UITexture texture;
    WebCamTexture webcam;

    public bool disableInIOS = true;
    public int requestWidth = 320;
    public int requestHeight = 240;

    public bool disableOnStart;

    WebCamDevice[] devices;

    string deviceName;
    WebCamTexture wct;
    string resultString;

    bool update;

    public bool iosFix;

    public GameObject[] disableObjects;

    void OnEnable()
    {
        // On the first enable the texture does not exist yet because Start creates it, so this
        // call only takes effect on later enables.
        if(!disableOnStart)
            // start cam
            StartWebCam();
    }

    void OnDisable()
    {
        if(!disableOnStart)
            // stop cam
            StopWebCam();
    }

    // Use this for initialization
    void Awake()
    {
        Instance = this;
        texture = GetComponent<UITexture>();
        IOSFix();
        SwitchOffIfWP8();
    }

    IEnumerator Start()
    {
        // Request access to device's camera
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);

        // If permission was granted : Start rendering
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            if (disableOnStart)
                yield break;
            devices = WebCamTexture.devices;

            // The width, height and 24 fps are requests, and the device may deliver other values.
            wct = new WebCamTexture(deviceName, requestWidth, requestHeight, 24);
            texture.mainTexture = wct;

            texture.material.mainTexture = wct;
            wct.Play();
            resultString = "no problems";
        }

        else resultString = "no permission!";
    }

    /// <summary>
    /// Tracks whether device 1 is active and starts false, so the first switch selects device 1.
    /// devices is set only together with wct, so when devices is non-null wct exists, and with one
    /// device or none nothing switches.
    /// </summary>
    private bool frontCamera;
    // Switch the camera
    public void SwitchModeCamera()
    {
        // if does have a front camera
        if (devices?.Length > 1)
        {
            // change devices
            wct.Stop();

            // Device 0 is treated as the rear camera and device 1 as the front, and the front view
            // is flipped horizontally so it looks mirrored.
            if (frontCamera)
            {
                wct.deviceName = devices[0].name;
                frontCamera = false;

                // for mirror
                texture.flip = UIBasicSprite.Flip.Nothing;

            }
            else
            {
                wct.deviceName = devices[1].name;
                frontCamera = true;

                // for mirror
                texture.flip = UIBasicSprite.Flip.Horizontally;

            }

            wct.Play();
        }

        IOSFix();
    }

    public void StartWebCam()
    {
        if (wct != null)
            if (!wct.isPlaying)
                wct.Play();
    }

    public void StopWebCam()
    {
        if(wct != null)
        if (wct.isPlaying)
            wct.Stop();
    }

    private Color32[] data;

    void IOSFix()
    {
    }

    void SwitchOffIfWP8()
    {
    
    }

    void DisableObjects()
    {
        if (disableObjects.Length > 0)
        {
            foreach (GameObject item in disableObjects)
            {
                item.SetActive(false);
            }
        }
    }
}
