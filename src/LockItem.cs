/*
 * Keeps a locked or unlocked flag for one item, saved in PlayerPrefs as 1 or 0 under a key built
 * from itemIndex. The flag is shown either through the shared RewardedVideoController lock UI or
 * through a local GameObject. InitLockItem reloads it on enable and, for globally locked items,
 * after each rewarded video. ShowLockDialog registers the item with the controller, and Unlock or
 * Buy save the unlocked state and raise OnLockItemUnlock.
 */
using UnityEngine;

public class LockItem : MonoBehaviour
{

    public bool useGlobalLock = true;
    public GameObject localLockUI;
    public bool lockOnStart;
    public TypeOfLock typeLock;
    public bool available;
    public RewardedVideoController RVC;
    public int itemIndex;
    [HideInInspector]
    public bool isInitialized;
    public UILabel priceLabel;
    public int price = 100;
    [Header("UI")]
    public UI2DSprite iconTypeLock;
    public Sprite iconType_Simple;
    public Sprite iconType_Lock;

    [Header("Name")]
    public string categoryName;

    public Pet.AnalitycsEvent analitycsEvent;

    public delegate void LockItemUnlock();
    /// <summary>
    /// Static, so subscribers hear every item's unlock, not the unlock of one item in particular.
    /// </summary>
    public static event LockItemUnlock OnLockItemUnlock;

    void OnEnable()
    {
        InitLockItem();
        if (useGlobalLock)
        {
            AdMob.OnRewardedVideoShown += InitLockItem;
        }
    }

    void OnDisable()
    {
        // Disabling closes the shared lock dialog for this lock type and clears the controller's
        // current item.
        RVC.CloseLockUI(typeLock);
        RVC.ClearLockItem();
        if (useGlobalLock)
        {
            AdMob.OnRewardedVideoShown -= InitLockItem;
        }
    }

    public virtual void InitLockItem()
    {
        RVC = RewardedVideoController.Instance;
        available = PlayerPrefs.GetInt("lockitem_" + itemIndex, 0) == 1;
        CreateAnalitycsEvent();
        // The first call only sets isInitialized, so Lock or Unlock is applied from the second
        // call on, such as a later enable or a rewarded video.
        if (isInitialized)
        {
            if (useGlobalLock)
            {
                RVC.SetLockItem(this);
            }
            // Items without lockOnStart always take the Unlock branch here and are saved as 1.
            if (lockOnStart && !available)
            {
                Lock();
            }
            else
            {
                Unlock();
            }
        }
        else
            isInitialized = true;
        if(typeLock == TypeOfLock.Simple)
        {
            // Simple locks show no price, so the parent of the price label is hidden.
            priceLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            priceLabel.transform.parent.gameObject.SetActive(true);
            priceLabel.text = price + string.Empty;
        }
        if (iconTypeLock != null)
        {
            iconTypeLock.sprite2D = typeLock == TypeOfLock.Simple ? iconType_Simple : iconType_Lock;
        }
    }

    private void CreateAnalitycsEvent()
    {
        string type = Pet.AnalitycsEventType.SlimeBuy.ToString();

        analitycsEvent = new Pet.AnalitycsEvent(type);
        analitycsEvent.AddParameter(new Firebase.Analytics.Parameter("SlimeShopType", typeLock.ToString()));
        // RVC is assigned just before this call in InitLockItem, so the category is added whenever
        // the controller instance exists.
        if (RVC != null)
        {
            analitycsEvent.AddParameter(new Firebase.Analytics.Parameter("SlimeCategory", categoryName));
        }
        analitycsEvent.AddParameter(new Firebase.Analytics.Parameter("SlimeIndex", itemIndex));
        analitycsEvent.AddParameter(new Firebase.Analytics.Parameter("SlimePrice", price));
    }

    private void UpdateLockUI(bool isAvailable)
    {
        if (useGlobalLock)
        {
            if (RVC != null)
            {
                RVC.UpdateLockUI(typeLock, isAvailable);
            }
        }
        else
        {
            if (localLockUI != null)
            {
                // The local lock object is shown only while the item is unavailable.
                localLockUI.SetActive(!isAvailable);
            }
            else
            {
                Debug.LogWarning("Item's local LockUI not found!");
            }
        }
    }

    public virtual void ShowLockDialog()
    {
        if (RVC != null)
        {
            RVC.SetLockItem(this);
            if (typeLock == TypeOfLock.Simple)
            {
                RVC.ShowSimpleLockDialog();
            }
            else if (typeLock == TypeOfLock.Shop)
            {
                RVC.ShowShopLockDialog();
            }
        }
    }

    public void Unlock()
    {
        available = true;
        PlayerPrefs.SetInt("lockitem_" + itemIndex, 1);
        UpdateLockUI(available);

        // Unsubscribing has no effect when Unlock was not hooked to the video event; when it was,
        // this stops later videos from calling it again.
        AdMob.OnRewardedVideoShown -= Unlock;

        if (OnLockItemUnlock != null)
        {
            OnLockItemUnlock();
        }
    }

    public void Lock()
    {
        available = false;
        PlayerPrefs.SetInt("lockitem_" + itemIndex, 0);
        UpdateLockUI(available);
    }
    public virtual void Buy()
    {
        // Nothing happens when the price can't be paid; on success the price is deducted before
        // Unlock saves and announces the new state.
        if (RVC.CanBuy(price))
        {
            RVC.AddCurrency(-price);
            Unlock();
        }
    }
}
