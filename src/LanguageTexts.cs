using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts, in Russian when the device language is Russian, else in English.
/// </summary>
public class LanguageTexts : MonoBehaviour {

    public static LanguageTexts Instance;

    static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]> {
        { "LevelPassed_01", new[] { "Level", "Уровень" } },
        { "LevelPassed_02", new[] { "passed", "пройден" } },
        { "Completed", new[] { "Completed", "пройдено" } },
    };

    private void Awake() {
        Instance = this;
    }

    public string GetText(string _key) {
        return texts[_key][Application.systemLanguage == SystemLanguage.Russian ? 1 : 0];
    }
}
