/*
 * Store rating prompt. Checks, called from Start, opens it when the PlayFab show_rate_box flag
 * allows it, reviews are still wanted, no "later" answer was given, and either 720 s of real time
 * have passed or Controller has triggerReview set. Yes and Never clear askForReviews and save it,
 * while Later only sets Controller's in-memory maybeL8tr, which blocks the prompt in later Checks.
 * ready and is_open gate the open and close coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using SVGImporter;

public class RateBox : MonoBehaviour
{
    public static RateBox rb;

    public TextMeshProUGUI title;
    public SVGImage backing;
    public RectTransform panel;

    public RectTransform rate_button;
    public RectTransform later_button;
    public RectTransform never_button;

    public bool ask_for_reviews;
    public bool maybe_later;
    public float time_since_start;
    public bool triggerReview;

    public bool is_open;
    public bool show_rate_box;
    public bool ready = true;

    // Start is called before the first frame update
    void Start()
    {
        rb = this;
        Checks();
    }

    public void Checks()
    {
        if (!PlayFabController.playfab_control.show_rate_box) { return; }

        ask_for_reviews = Controller.c.askForReviews;
        maybe_later = Controller.c.maybeL8tr;

        // Control the timer
        time_since_start = Time.realtimeSinceStartup;

        triggerReview = Controller.c.triggerReview;

        if (ask_for_reviews && !maybe_later)
        {
            // 800 s after startup, with reviews wanted and no "later" answer, the box opens;
            // before 720 s it opens only on triggerReview.
            if (time_since_start > 720 || triggerReview)
            {
                triggerReview = false;
                Open();
            }
        }
    }

    public void Open()
    {
        if (ready)
        {
            print("OPEN RATE BOX");
            StartCoroutine(OpenCO());
        }
    }

    public IEnumerator OpenCO()
    {
        ready = false;
        rate_button.DOScale(Vector3.zero, 0);
        later_button.DOScale(Vector3.zero, 0);
        never_button.DOScale(Vector3.zero, 0);

        backing.enabled = true;
        backing.DOFade(0.7f, 0.2f);
        panel.DOScaleY(1f, 0.2f);

        rate_button.DOScale(Vector3.one, 0);
        later_button.DOScale(Vector3.one, 0);
        never_button.DOScale(Vector3.one, 0);

        yield return new WaitForSecondsRealtime(0.5f);
        // is_open turns true only after 0.5 s, so Close does nothing during the opening animation.
        is_open = true;
    }
    public void Close()
    {
        if (is_open)
        {
            print("CLOSE RATE BOX");
            StartCoroutine(DisablePopup());
        }
    }

    public IEnumerator DisablePopup()
    {
        is_open = false;
        panel.DOScaleY(0f, 0.2f);

        rate_button.DOScale(Vector3.zero, 0.2f);
        later_button.DOScale(Vector3.zero, 0.2f);
        never_button.DOScale(Vector3.zero, 0.2f);

        backing.DOFade(0, 0.2f);

        yield return new WaitForSecondsRealtime(0.3f);
        this.backing.enabled = false;
        // ready returns only after 0.3 s, so a new Open can't start while the closing tweens run.
        ready = true;
    }

    public void OnYesClicked()
    {
        Storage.st.pd.askForReviews = false;
        Controller.c.askForReviews = false;
        Storage.st.Save();

        Close();

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.IxvaRen.Cannon");
    }

    public void OnLaterClicked()
    {
        // These values are not saved to storage, unlike the changes made by the other two answers.
        Controller.c.reviewTimer = 0;
        Controller.c.maybeL8tr = true;

        Close();
    }

    public void OnNeverClicked()
    {
        Storage.st.pd.askForReviews = false;
        Controller.c.askForReviews = false;
        Storage.st.Save();

        Close();
    }
}
