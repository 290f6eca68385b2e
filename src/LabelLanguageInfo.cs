/// <summary>
/// A label with its English and Russian texts.
/// </summary>
[System.Serializable]
public class LabelLanguageInfo {

    public UILabel label;
    public string englishText;
    public string russianText;

    public void ApplyEnglishLanguage() {
        label.text = englishText;
    }

    public void ApplyRussianLanguage() {
        label.text = russianText;
    }
}
