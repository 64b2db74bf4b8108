/*
 * Configures the RateBox rating dialog with zero delays and counts, an internet requirement,
 * localized texts and the iOS review option, and shows it on demand. Init runs at construction and
 * again on every resume from pause. ShowRateDialogue sets isRating, forces the dialog open and
 * sends an analytics event. The next resume fires OnComplete once and clears the flag.
 */
using I2.Loc;
using PaperPlaneTools;
using System;
using UnityEngine;

public class PukkRateManager
{
    public Action OnComplete;

    private PukkAnalytics _analytics;
    private bool isRating;

    private string _appStoreId = "YOUR_APP_STORE_ID";
    private string _playMarketAppBundleId = "YOUR_PLAY_STORE_BUNDLE_ID";

    public PukkRateManager(PukkAnalytics pAnalytics)
    {
        _analytics = pAnalytics;
        Init();

        // Resume handling both reapplies the settings and detects the return from the rating flow.
        ApplicationEvents.instance.OnPaused += HandlePaused;
    }

    private void HandlePaused(bool pPaused)
    {
        if (!pPaused)
        {
            Init();
            // isRating limits OnComplete to the first resume after ShowRateDialogue; other resumes
            // only re-run Init.
            if (OnComplete != null && isRating)
            {
                OnComplete();
            }
            isRating = false;
        }
    }

    private void Init()
    {
        var storeUrl = RateBox.GetStoreUrl(_appStoreId, _playMarketAppBundleId);
        RateBox.Instance.Init(storeUrl, new RateBoxConditions());

        // These conditions replace the default ones passed to Init just above.
        RateBoxConditions cond = new RateBoxConditions();
        cond.DelayAfterInstallInSeconds = 0;
        cond.DelayAfterLaunchInSeconds = 0;
        cond.MinCustomEventsCount = 0;
        cond.MinSessionCount = 0;
        cond.RequireInternetConnection = true;
        cond.PostponeCooldownInSeconds = 0;
        RateBox.Instance.Conditions = cond;

        RateBoxTextSettings textSettings = new RateBoxTextSettings();
        // Texts are fetched on each Init, so every resume picks up the current localization.
        textSettings.Title = ScriptLocalization.Get("rate.header");
        textSettings.Message = ScriptLocalization.Get("rate.body");
        textSettings.RateButtonTitle = ScriptLocalization.Get("rate.button.ok");
        textSettings.PostponeButtonTitle = ScriptLocalization.Get("rate.button.later");
        RateBox.Instance.DefaultTextSettings = textSettings;

        RateBoxSettings settings = new RateBoxSettings();
        settings.UseIOSReview = true;
        RateBox.Instance.Settings = settings;

    }

    public bool HasRated()
    {
        return RateBox.Instance.Statistics.DialogIsRated;
    }

    internal void ShowRateDialogue()
    {
        // Set before ForceShow so the resume that follows the dialog is recognized in
        // HandlePaused.
        isRating = true;
        RateBox.Instance.ForceShow();
        _analytics.SendRatedEvent();
    }
}
