/*
 * Runs a one-off gift offer that removes itself in Start once the configured last day has passed
 * or the PlayerPrefs flag shows the gift was already taken. OpenGiftWindow builds the window and
 * the chest animation from Resources on first use. TakeGift, reached through the static Instance
 * from SimpleGift_Pref, clears the flag and grants money and crystals. A coroutine then plays the
 * chest animation and tears the window, the animation and this object down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleGift_Controller : MonoBehaviour
{
    public static SimpleGift_Controller Instance;


    public string PPKey;

    [Header("Reward")]
    public int rewardMoney;
    public int rewardCrystals;

    [Header("UI")]
    public GameObject giftWindow;

    [Header("Prefab")]
    public Transform prefabParent;
    public string prefabPath;

    [Header("Gift Animation")]
    public GameObject giftAnimation;
    public string prefabPath_gift;

    /// <summary>
    /// x holds the day, y the month and z the year; Start passes them to DateTime in year, month,
    /// day order at midnight local time.
    /// </summary>
    [Header("Date// d,m,g")]
    public Vector3 maxDateForGift;

    System.DateTime maxDate;

    public SimpleGift_Animation anim;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        maxDate = new System.DateTime((int)maxDateForGift.z, (int)maxDateForGift.y, (int)maxDateForGift.x, 0, 0, 0);
        if (System.DateTime.Now > maxDate)
        {
            Destroy(gameObject);
            return;
        }

        // Is gift locked?
        if (PlayerPrefs.GetInt(PPKey, 1) == 1)
        {
            // Open
        }
        else
        {
            // The key defaults to 1, so only a stored value other than 1 removes the gift here;
            // TakeGift writes 0 so that later loads end up in this branch.
            Destroy(gameObject);
        }
    }

    public void OpenGiftWindow()
    {
        //Is gift window exist?
        if (giftWindow == null)
        {
            // Both prefabs are created only while no window exists, and later calls just
            // reactivate it. anim is assigned here, so TakeGift depends on this having run unless
            // anim is set in the Inspector.
            giftAnimation = Instantiate(Resources.Load<GameObject>(prefabPath_gift));
            anim = giftAnimation.GetComponent<SimpleGift_Animation>();
            giftWindow = Instantiate(Resources.Load<GameObject>(prefabPath), prefabParent);
            giftWindow.GetComponent<UIPanel>().SetAnchor(prefabParent.gameObject, 0, 0, 0, 0);
        }
        giftWindow.SetActive(true);
    }

    public void DestroyGiftWindow()
    {
        //Is gift window exist?
        if (giftWindow != null)
        {
            giftWindow.SetActive(false);
            Destroy(giftWindow);
        }
        if (giftAnimation != null)
        {
            Destroy(giftAnimation);
        }
    }

    public void TakeGift(SimpleGift_Pref pref)
    {
        // The flag is stored before the rewards are granted, and each reward is skipped if its
        // singleton is missing.
        PlayerPrefs.SetInt(PPKey, 0);

        // Reward
        if (RewardedVideoController.Instance != null)
        {
            RewardedVideoController.Instance.AddCurrency(rewardMoney, true);
        }
        if (Pet.CustomCurrencyData.Instance != null)
        {
            Pet.CustomCurrencyData.Instance.AddCustomCurrency(rewardCrystals, true);
        }

        StartCoroutine(TakingGift_Cor(pref));
    }

    IEnumerator TakingGift_Cor(SimpleGift_Pref pref)
    {
        anim.PlayAnimation_OpenChest();
        // The reward visual appears 1.5 seconds after the chest starts opening, and everything is
        // destroyed 4 seconds later, 5.5 seconds in total.
        yield return new WaitForSeconds(1.5f);
        pref.afterOpen.SetActive(true);
        yield return new WaitForSeconds(4);
        DestroyAll();
    }

    public void DestroyAll()
    {
        DestroyGiftWindow();
        Destroy(gameObject);
    }

}
