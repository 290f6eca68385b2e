using Pet;
using UnityEngine;

/// <summary>
/// An item that is available again once its cooldown has passed since the last time kept in
/// PlayerPrefs. Subclasses hide Awake, OnEnable and OnDisable, so its own work is in Start and Update.
/// </summary>
public abstract class TimeBasedItem : MonoBehaviour {

    public int itemIndex;
    public bool available;
    public TypeOfReward rewardType;
    public UILabel timerLabel;
    public int cooldownSeconds = 86400;
    public AnalitycsEvent analitycsEvent;

    public abstract void OnVideoShown();

    public abstract void UpdateEffect();

    public abstract void CreateAnalitycsEvent();

    private void Start() {
        UpdateIndicator();
        UpdateEffect();
    }

    private void Update() {
        UpdateIndicator();
    }

    static int Now {
        get { return (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    public void UpdateLastTime() {
        PlayerPrefs.SetInt("timebaseditem_" + itemIndex + "_time", Now);
        UpdateIndicator();
    }

    /// <summary>
    /// Works out availability and the time left; UpdateEffect runs when availability changes.
    /// </summary>
    public void UpdateIndicator() {
        int left = PlayerPrefs.GetInt("timebaseditem_" + itemIndex + "_time", 0) + cooldownSeconds - Now;
        bool wasAvailable = available;
        available = left <= 0;
        timerLabel.text = available ? "" : string.Format("{0:00}:{1:00}:{2:00}", left / 3600, left / 60 % 60, left % 60);
        CreateAnalitycsEvent();
        if (available != wasAvailable) {
            UpdateEffect();
        }
    }
}
