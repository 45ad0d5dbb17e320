/*
 * One real-money bundle card in the store. Setup reads the catalog item for pack_id from
 * VirtualCurrencyStore and writes its gem and credit amounts and the localized store price. It
 * keeps the item in ci, which PurchaseBundle needs before passing the id to UnityIAPManager. Open
 * and Close animate the card and its particles, with is_ready blocking a new animation until the
 * current one ends.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DG.Tweening;
using PlayFab.ClientModels;
using System;
using Lean.Localization;

public class RMPack : MonoBehaviour
{
    public TextMeshProUGUI gems_text;
    public TextMeshProUGUI credits_text;
    public TextMeshProUGUI price_text;

    public string pack_id;
    public CatalogItem ci;

    public List<GameObject> particleSystems;

    public bool displayed;
    public bool is_ready = true;
    public RectTransform panel;

    // Filled at once when the catalog is already in, else when it arrives.
    void Start()
    {
        VirtualCurrencyStore.CatalogSet += Setup;
        if (VirtualCurrencyStore.vcs.catalogSorted)
            Setup();
    }

    /// <summary>
    /// Removes the static subscription so a later catalog event doesn't call Setup on a destroyed
    /// card.
    /// </summary>
    void OnDestroy()
    {
        VirtualCurrencyStore.CatalogSet -= Setup;
    }

    public void Setup()
    {
        try
        {
            // Set before the rest, so ci can be non-null even if the price lookup below throws.
            ci = VirtualCurrencyStore.vcs.rmItems.Find(i => i.ItemId == pack_id);

            foreach (var c in ci.Bundle.BundledVirtualCurrencies)
            {
                // Only the GE and CR currencies are shown; other bundled currencies are ignored.
                if (c.Key == "GE")
                {
                    LocalizationController.loc.SetText(gems_text, c.Value + " " + LeanLocalization.GetTranslationText("Gems"));
                }

                if (c.Key == "CR")
                {
                    LocalizationController.loc.SetText(credits_text, c.Value + " CR");
                }
            }

            price_text.text = UnityIAPManager.unityiap_manager.controller.products.WithID(ci.ItemId).metadata.localizedPriceString;
        }
        catch (Exception e)
        {
            print("Exception setting bundle");
        }

    }

    public void Open()
    {
        if (is_ready)
        {
            StartCoroutine(OpenCo());

        }
    }

    public IEnumerator OpenCo()
    {
        is_ready = false;
        // Scale Y is set back to 1 instantly because CloseCo ends by flattening it to 0.
        this.panel.DOScaleY(1f, 0f);
        panel.DOSizeDelta(new Vector2(405f, 450f), 0.2f);


        foreach (var p in particleSystems)
        {
            p.SetActive(true);
        }

        yield return new WaitForSecondsRealtime(0.8f);
        is_ready = true;
        displayed = true;
    } 

    public void Close()
    {
        if (is_ready)
        {
            StartCoroutine(CloseCo());
        }
    }

    public IEnumerator CloseCo()
    {
        is_ready = false;
        foreach (var p in particleSystems)
        {
            p.SetActive(false);
        }

        panel.DOSizeDelta(new Vector2(405f, 0f), 0.2f);
        yield return new WaitForSecondsRealtime(0.3f);
        this.panel.DOScaleY(0f, 0f);
        is_ready = true;
        displayed = false;
    }

    public void PurchaseBundle()
    {
        if (ci != null)
        {
            UnityIAPManager.unityiap_manager.OnPurchaseClicked(ci.ItemId);
        }
    }
}
