using Pet;
using UnityEngine;

/// <summary>
/// Keeps the coins in PlayerPrefs, runs the reward dialog of time-based items and the dialogs of
/// locked items.
/// </summary>
public class RewardedVideoController : MonoBehaviour {

    public static RewardedVideoController Instance;

    public AudioSource denySound;

    [Header("Reward")]
    public GameObject rewardDialog;
    TimeBasedItem timeBasedItem;
    TypeOfReward rewardType;

    [Header("Lock")]
    public GameObject simpleLockUI;
    public GameObject shopLockUI;
    public GameObject simpleLockDialog;
    public GameObject shopLockDialog;
    LockItem lockItem;

    public int coins {
        get { return PlayerPrefs.GetInt("Coins", 0); }
    }

    private void Awake() {
        Instance = this;
    }

    public void AddCurrency(int _value, bool _withSound = false) {
        PlayerPrefs.SetInt("Coins", coins + _value);
        if (_withSound) {
            SwimmingObjectsController.Instance.coinSound.Play();
        }
    }

    public bool CanBuy(int _price) {
        return coins >= _price;
    }

    public void PlayDeny() {
        denySound.Play();
    }

    public void SetTimeBasedItem(TimeBasedItem _item) {
        timeBasedItem = _item;
    }

    public void ShowRewardDialog(TypeOfReward _type) {
        rewardType = _type;
        rewardDialog.SetActive(true);
    }

    /// <summary>
    /// A free reward is given at once; a video one once the rewarded video was shown.
    /// </summary>
    public void RewardDialogYes() {
        rewardDialog.SetActive(false);
        timeBasedItem.CreateAnalitycsEvent();
        Log(timeBasedItem.analitycsEvent);
        if (rewardType == TypeOfReward.Free) {
            timeBasedItem.OnVideoShown();
        } else {
            AdMob.OnRewardedVideoShown += timeBasedItem.OnVideoShown;
            AdMob.Instance.ShowRewardedVideo();
        }
    }

    public void SetLockItem(LockItem _item) {
        lockItem = _item;
    }

    public void ClearLockItem() {
        lockItem = null;
    }

    GameObject LockUI(TypeOfLock _type) {
        return _type == TypeOfLock.Simple ? simpleLockUI : shopLockUI;
    }

    /// <summary>
    /// The lock UI of that type is shown while the item is not available.
    /// </summary>
    public void UpdateLockUI(TypeOfLock _type, bool _available) {
        LockUI(_type).SetActive(!_available);
    }

    public void CloseLockUI(TypeOfLock _type) {
        LockUI(_type).SetActive(false);
    }

    public void ShowSimpleLockDialog() {
        simpleLockDialog.SetActive(true);
    }

    public void ShowShopLockDialog() {
        shopLockDialog.SetActive(true);
    }

    /// <summary>
    /// Yes in a lock dialog: a simple item unlocks after a rewarded video, a shop item is bought if
    /// the coins are enough.
    /// </summary>
    public void LockDialogYes() {
        simpleLockDialog.SetActive(false);
        shopLockDialog.SetActive(false);
        if (lockItem.typeLock == TypeOfLock.Simple) {
            AdMob.OnRewardedVideoShown += lockItem.Unlock;
            AdMob.Instance.ShowRewardedVideo();
        } else if (CanBuy(lockItem.price)) {
            lockItem.Buy();
        } else {
            PlayDeny();
            return;
        }
        Log(lockItem.analitycsEvent);
    }

    void Log(AnalitycsEvent _event) {
        if (Analytics.Instance) {
            Analytics.Instance.AddLog(_event);
        }
    }
}
