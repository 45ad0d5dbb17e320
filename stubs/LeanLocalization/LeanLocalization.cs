// Stand-in for Lean Localization: the current language and the phrases' translations.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalization : MonoBehaviour
    {
        static readonly Dictionary<(string, string), string> translations = new Dictionary<(string, string), string>();

        static LeanLocalization()
        {
            Host.Resetting += () =>
            {
                translations.Clear();
                CurrentLanguage = "English";
            };
        }

        public static string CurrentLanguage { get; set; } = "English";

        // Stand-in only: how the game's phrase data is fed in.
        public static void AddTranslation(string language, string phrase, string text)
        {
            translations[(language, phrase)] = text;
        }

        // The phrase's text in the current language, else the name itself.
        public static string GetTranslationText(string name)
        {
            return translations.TryGetValue((CurrentLanguage, name), out string text) ? text : name;
        }
    }
}
