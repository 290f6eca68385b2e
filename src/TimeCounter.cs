/*
 * Adds each frame's time to the seconds of the current TimeCounterType; ChangeType switches which
 * entry grows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts play time per type of play.
/// </summary>
public class TimeCounter : MonoBehaviour {

    public static TimeCounter Instance;

    public TimeCounterType currentType;
    public Dictionary<TimeCounterType, float> times = new Dictionary<TimeCounterType, float>();

    private void Awake() {
        Instance = this;
    }

    private void Update() {
        // A type not yet in the dictionary reads 0, so its first frame starts the entry.
        times.TryGetValue(currentType, out float time);
        times[currentType] = time + Time.deltaTime;
    }

    public void ChangeType(TimeCounterType _type) {
        currentType = _type;
    }
}
