/*
 * Picks Russian or English once at Start from the system language and passes that choice to every
 * listed sprite and label.
 */
using UnityEngine;

public class LanguageChanger : MonoBehaviour {

    public SpriteLanguageInfo[] spritesLanguageInfo;
    public LabelLanguageInfo[] labelsLanguageInfo;

    public bool IsDebugInverseLanguages = false;

    private void Start() {
        ApplyCurrentlanguage();
    }

    /// <summary>
    /// Russian is used only on Russian systems. The debug flag makes those systems use English, and
    /// every other language gets English.
    /// </summary>
    public void ApplyCurrentlanguage() {
        if (Application.systemLanguage == SystemLanguage.Russian && !IsDebugInverseLanguages) {
            ApplyRussianLanguage();
        } else {
            ApplyEnglishLanguage();
        }
    }

    private void ApplyRussianLanguage () {
        foreach (var spriteInfo in spritesLanguageInfo) {
            spriteInfo.ApplyRussianLanguage();                
        }

        foreach (var labelInfo in labelsLanguageInfo) {
            labelInfo.ApplyRussianLanguage();
        }
    }

    private void ApplyEnglishLanguage () {
        foreach (var spriteInfo in spritesLanguageInfo) {
            spriteInfo.ApplyEnglishLanguage();
        }

        foreach (var labelInfo in labelsLanguageInfo) {
            labelInfo.ApplyEnglishLanguage();
        }
    }

}
