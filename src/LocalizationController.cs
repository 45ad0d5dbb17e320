using System.Collections.Generic;
using Lean.Localization;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wraps Lean Localization: loads the game's phrases from Resources/Localization.json, sets texts
/// and switches the language. It sits on the first scene's object that is kept across scenes.
/// </summary>
public class LocalizationController : MonoBehaviour
{
    public static LocalizationController loc;

    void Awake()
    {
        loc = this;
        this.LoadPhrases();
    }

    /// <summary>
    /// The file maps each language to its phrases, e.g. {"Spanish": {"Buy?": "¿Comprar?"}}. A
    /// phrase missing from a language is shown as its own name.
    /// </summary>
    private void LoadPhrases()
    {
        TextAsset data = Resources.Load<TextAsset>("Localization");
        var languages = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(data.text);

        foreach (var language in languages)
        {
            foreach (var phrase in language.Value)
            {
                LeanLocalization.AddTranslation(language.Key, phrase.Key, phrase.Value);
            }
        }

        Debug.Log("Localization loaded: " + languages.Count + " languages");
    }

    public void SetText(TextMeshProUGUI text, string value)
    {
        text.text = value;
    }

    public void SetText(Text text, string value)
    {
        text.text = value;
    }

    /// <summary>
    /// Texts already on screen keep their words; SettingsPanel reloads the Menu scene so they are
    /// set again in the new language.
    /// </summary>
    public void ChangeLanguage(string lang)
    {
        print("Language changed to " + lang);
        LeanLocalization.CurrentLanguage = lang;
    }
}
