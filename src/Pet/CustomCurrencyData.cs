/*
 * Keeps the crystal count in PlayerPrefs under one key, read anew on each access, and adds to it
 * with an optional sound.
 */
using UnityEngine;

namespace Pet {
    /// <summary>
    /// The crystals, kept in PlayerPrefs.
    /// </summary>
    public class CustomCurrencyData : MonoBehaviour {

        public static CustomCurrencyData Instance;

        public AudioSource sound;

        public int customCurrency {
            get { return PlayerPrefs.GetInt("CustomCurrency", 0); }
        }

        private void Awake() {
            Instance = this;
        }

        public void AddCustomCurrency(int _value, bool _withSound) {
            // No bound is checked: a total of 10 plus -15 stores -5.
            PlayerPrefs.SetInt("CustomCurrency", customCurrency + _value);
            if (_withSound) {
                sound.Play();
            }
        }
    }
}
