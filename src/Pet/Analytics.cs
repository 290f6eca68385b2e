using Firebase.Analytics;
using UnityEngine;

namespace Pet {
    /// <summary>
    /// Hands the game's events to Firebase Analytics.
    /// </summary>
    public class Analytics : MonoBehaviour {

        public static Analytics Instance;

        private void Awake() {
            Instance = this;
        }

        public void AddLog(AnalitycsEvent _event) {
            FirebaseAnalytics.LogEvent(_event.type, _event.parameters.ToArray());
        }
    }
}
