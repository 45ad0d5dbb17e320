using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// What the game's first scene holds: one object with the game's singletons, which Storage keeps
    /// across scenes. The icons are blank placeholders named by item id.
    /// </summary>
    public static class FirstScene
    {
        public static GameObject Build()
        {
            var go = new GameObject("GameController");
            go.SetActive(false);
            Controller controller = go.AddComponent<Controller>();
            go.AddComponent<Storage>();
            go.AddComponent<VirtualCurrencyStore>();
            go.AddComponent<PlayFabController>();
            go.AddComponent<UnityIAPManager>();
            go.AddComponent<AudioSource>();
            go.AddComponent<SoundFXController>();
            go.AddComponent<LocalizationController>();
            go.AddComponent<FacebookController>();
            go.AddComponent<StoreController>();
            go.AddComponent<GameAnalyticsController>();
            controller.icons = new List<SVGAsset>();
            for (int i = 1; i <= 34; i++)
            {
                controller.icons.Add(new SVGAsset { name = "sk" + i.ToString("000") });
                controller.icons.Add(new SVGAsset { name = "tp" + i.ToString("000") });
            }
            go.SetActive(true);
            return go;
        }
    }
}
