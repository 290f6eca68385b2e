using UnityEngine;

/// <summary>
/// Keeps a count for each achievement in PlayerPrefs: SetLevel raises it to the level reached,
/// AddLevel adds to it.
/// </summary>
public class AchieveManager : MonoBehaviour {

    public static AchieveManager Instance;

    public enum TypeAchive {
        HelixLevelReached,
        Daily_HelixLevelReached,
        OsuLevelReached
    }

    private void Awake() {
        Instance = this;
    }

    public int GetLevel(TypeAchive _type) {
        return PlayerPrefs.GetInt("Achieve_" + _type, 0);
    }

    public void SetLevel(TypeAchive _type, int _level) {
        if (_level > GetLevel(_type)) {
            PlayerPrefs.SetInt("Achieve_" + _type, _level);
        }
    }

    public void AddLevel(TypeAchive _type, int _count) {
        PlayerPrefs.SetInt("Achieve_" + _type, GetLevel(_type) + _count);
    }
}
