/*
 * Decides what happens before a level restart, based on the stored payment model, and signals the
 * end through OnRestartCalculationComplete. Premium finishes at once. Free and Ads may route
 * through OpenProduct to an insale popup, a premium popup, video ads or MidavikAd panels, whose
 * close handlers chain to further products or to FinishRestart. FinishRestart(false) caps the
 * stored max level at MaxFreeLevel. Init must run first, because it finds the popups in the scene
 * and hides the UI blocker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RestartManager : MonoBehaviour
{
    /// <summary>
    /// Supplies the free-level threshold, the insale probability, the ad weights and the MidavikAd
    /// instances.
    /// </summary>
    [SerializeField] private AdsConfig _adsConfig;
    /// <summary>
    /// Covers the UI while the push-notification flow runs.
    /// </summary>
    [SerializeField] private MenuTweener _uiBlocker;
    /// <summary>
    /// Raised by FinishRestart at the end of every restart path that reaches it.
    /// </summary>
    public Action OnRestartCalculationComplete;
    private GameData _gameData;
    private PremiumPopUpUI _premiumPopup;
    private FreeInsaleUI _freeInsale;
    private PukkPushNotifications _push;
    private PukkRateManager _pukkRateManager;
    private PukkAnalytics _analytics;

    /// <summary>
    /// Must be called before RequestRestart; FindObjectOfType finds only active objects, so both
    /// popups must be active in the scene at this point.
    /// </summary>
    public void Init(GameData pData, PukkPushNotifications pPush, PukkRateManager pPukkRateMan, PukkAnalytics pAnalytics)
    {
        _push = pPush;
        _premiumPopup = FindObjectOfType<PremiumPopUpUI>();
        _freeInsale = FindObjectOfType<FreeInsaleUI>();
        _gameData = pData;
        _uiBlocker.gameObject.SetActive(false);
        _pukkRateManager = pPukkRateMan;
        _analytics = pAnalytics;
    }

    /// <summary>
    /// Dispatches on the persisted payment model; only the Free and Ads paths use pRequestedLevel.
    /// </summary>
    public void RequestRestart(int pRequestedLevel)
    {
        switch (_gameData.ApplicationData.GetPaymentModel())
        {
            case PaymentModel.Free:
                RequestRestartFree(pRequestedLevel);
                break;
            case PaymentModel.Ads:
                RequestRestartAds(pRequestedLevel);
                break;
            case PaymentModel.Premium:
                RequestRestartPremium(pRequestedLevel);
                break;
        }
    }

    private void RequestRestartPremium(int pRequestedLevel)
    {
        FinishRestart(true);
    }

    private void RequestRestartFree(int pRequestedLevel)
    {
        int maxCompletedLevel = _gameData.LevelData.GetMaxCompletedLevel();
        // Players who have not completed past MaxFreeLevel continue, whatever level they request.
        // Example: with MaxFreeLevel 5, max completed 5 continues, while 6 goes to the insale
        // logic.
        if (maxCompletedLevel <= _adsConfig.MaxFreeLevel)
        {
            FinishRestart(true);
        }
        else
        {
            bool isToShowFreeInsale = false;
            // A request for level 1 or below shows the insale only when GetRandomBoolean returns
            // true for FreeInsaleProbability; higher levels always show it. A request that shows
            // no insale finishes with false, which caps progress.
            if (pRequestedLevel <= 1 && Extensions.GetRandomBoolean(_adsConfig.FreeInsaleProbability, 0))
            {
                isToShowFreeInsale = true;
            }
            else if (pRequestedLevel > 1)
            {
                isToShowFreeInsale = true;
            }

            if (isToShowFreeInsale)
            {
                OpenProduct(CommunicationProduct.IntInsale);
            }
            else
            {
                FinishRestart(false);
            }
        }
    }

    /// <summary>
    /// Only detaches itself; it takes no further action on an external ad failure.
    /// </summary>
    private void HandleMidavikAdWithBannerFailed()
    {
        AdProvider.instance.OnExtAdFailed -= HandleMidavikAdWithBannerFailed;
    }

    private void RequestRestartAds(int pRequestedLevel)
    {
        // Unlike the Free path, this compares the requested level, not the max completed level,
        // with MaxFreeLevel.
        if (pRequestedLevel <= _adsConfig.MaxFreeLevel)
        {
            FinishRestart(true);
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            OpenProduct(CommunicationProduct.NoConnectionAd);
        }
        else
        {
            OpenProduct(GetRandomAdProduct());
        }
    }

    private void HandleFreeInsaleClosed(FreeInsaleUI.CloseType pCloseType)
    {
        // Detaching first keeps a later Show of the insale from calling this handler twice, since
        // OpenProduct subscribes again each time.
        _freeInsale.OnClosed -= HandleFreeInsaleClosed;
        switch (pCloseType)
        {
            case FreeInsaleUI.CloseType.NotNow:
                FinishRestart(false);
                break;
            case FreeInsaleUI.CloseType.EnableAds:
                // The model switches to Ads before the first rewarded video, so later restarts
                // take the Ads path.
                _gameData.ApplicationData.SetPaymentModel(PaymentModel.Ads);
                OpenProduct(CommunicationProduct.ExtVideoLong);
                break;
            case FreeInsaleUI.CloseType.OpenPremium:
                OpenProduct(CommunicationProduct.IntPremiumPopup);
                break;
        }
    }

    /// <summary>
    /// The first ad is always the long video and the second always a MidavikAd; after that the
    /// choice is a weighted pick. Example: weights 3, 1 and 2 give a total of 6, so rng 0–2 picks
    /// long, 3 picks short, and 4–5 pick MidavikAd.
    /// </summary>
    private CommunicationProduct GetRandomAdProduct()
    {
        int numberOfSeenAds = _gameData.ApplicationData.GetNumberOfSeenAds();
        if (numberOfSeenAds == 0)
        {
            return CommunicationProduct.ExtVideoLong;
        }
        else if (numberOfSeenAds == 1)
        {
            return CommunicationProduct.MidavikAd;
        }
        else
        {
            List<int> weights = new List<int>();
            int totalWeight = 0;

            weights.Add(_adsConfig.LongAdWeight);
            weights.Add(_adsConfig.ShortAdWeight);
            weights.Add(_adsConfig.MidavikAdWeight);

            foreach (int weight in weights)
            {
                totalWeight += weight;
            }
            int r = 0;
            int sum = 0;
            // The integer Range excludes its maximum, so rng lies in 0..totalWeight-1. If all
            // weights are zero, rng is 0, no sum exceeds it, r ends at 3, and the fallback below
            // applies.
            int rng = UnityEngine.Random.Range(0, totalWeight);

            for (r = 0; r < weights.Count; r++)
            {
                sum += weights[r];
                if (sum > rng)
                {
                    break;
                }
            }

            CommunicationProduct ret = CommunicationProduct.None;
            switch (r)
            {
                case 0:
                    ret = CommunicationProduct.ExtVideoLong;
                    break;
                case 1:
                    ret = CommunicationProduct.ExtVideoShort;
                    break;
                case 2:
                    ret = CommunicationProduct.MidavikAd;
                    break;
            }

            if (ret == CommunicationProduct.None)
            {
                Debug.LogError("Random ad function failing. Shouldn't end up here. Fallbacking to midavik ad");
                ret = CommunicationProduct.MidavikAd;
            }

            return ret;
        }
    }

    /// <summary>
    /// Each case subscribes its close or fail handlers before showing, and every call sends a view
    /// event to analytics, including the default case.
    /// </summary>
    private void OpenProduct(CommunicationProduct pProduct)
    {
        switch (pProduct)
        {
            case CommunicationProduct.IntInsale:
                _freeInsale.OnClosed += HandleFreeInsaleClosed;
                _freeInsale.Show();
                break;
            case CommunicationProduct.IntPremiumPopup:
                _premiumPopup.OnClosed += HandlePremiumPopupClosed;
                _premiumPopup.Show(PremiumPopUpUI.PremiumType.PukkSaves);
                break;
            case CommunicationProduct.MidavikAd:
                AdProvider.instance.OnExtAdFailed += HandleMidavikAdWithBannerFailed;

                List<MidavikAdCloseType> customEvents = new List<MidavikAdCloseType>();

                // These close types are passed to GetRandomMidavikAdInstance: push notifications
                // when a token listener is already in place (prompted or Android), and rating when
                // HasRated is true.
                if (_gameData.ApplicationData.HasBeenPromptedWithPushNotifications() || Application.platform == RuntimePlatform.Android)
                {
                    customEvents.Add(MidavikAdCloseType.OpenPushNotifications);
                }

                if (_pukkRateManager.HasRated())
                {
                    customEvents.Add(MidavikAdCloseType.RateApp);
                }
                MidavikAd ad = _adsConfig.GetRandomMidavikAdInstance(customEvents);
                ad.OnClose += HandleMidavikAdClosed;

                // Seen-ad counts rise for MidavikAd and both videos, but not for the insale, the
                // premium popup or the no-connection panel; the count drives the first and second
                // ad rule in GetRandomAdProduct.
                _gameData.ApplicationData.IncrementSeenAds();
                break;
            case CommunicationProduct.ExtVideoShort:
                AdProvider.instance.OnVideoAdClosed += HandleShortVideoClosed;
                AdProvider.instance.OnExtAdFailed += HandleShortVideoFail;
                AdProvider.instance.ShowVideoScreen();

                _gameData.ApplicationData.IncrementSeenAds();
                break;
            case CommunicationProduct.ExtVideoLong:
                AdProvider.instance.OnVideoAdClosed += HandleLongVideoClosed;
                AdProvider.instance.OnExtAdFailed += HandleLongVideoFail;
                AdProvider.instance.ShowRewardedVideoScreen();

                _gameData.ApplicationData.IncrementSeenAds();
                break;
            case CommunicationProduct.NoConnectionAd:
                // No seen-ad increment here, so offline panels do not advance the ad sequence.
                MidavikAd noConnectionAd = _adsConfig.GetNoConnectionAd();
                noConnectionAd.OnClose += HandleNoConnectionAdClosed;
                break;
            default:
                // Any product without a case lets the player continue rather than leaving the
                // restart unresolved.
                Debug.LogError("Restart manager should not end up in this state. Allowing player to continue...");
                FinishRestart(true);
                break;
        }
        _analytics.ViewAdEvent(pProduct);
    }

    private void HandleNoConnectionAdClosed(MidavikAdCloseType pCloseType)
    {
        // Only OpenPremium leads to another product; every other close type lets the player
        // continue.
        if (pCloseType == MidavikAdCloseType.OpenPremium)
        {
            OpenProduct(CommunicationProduct.IntPremiumPopup);
        }
        else
        {
            FinishRestart(true);
        }
    }

    private void HandleMidavikAdClosed(MidavikAdCloseType pCloseType)
    {
        AdProvider.instance.OnExtAdFailed -= HandleMidavikAdWithBannerFailed;
        switch (pCloseType)
        {
            case MidavikAdCloseType.Close:
                FinishRestart(true);
                break;
            case MidavikAdCloseType.OpenPremium:
                OpenProduct(CommunicationProduct.IntPremiumPopup);
                break;
            case MidavikAdCloseType.OpenPushNotifications:
                // On iOS the UI is blocked until PukkPushNotifications raises OnComplete; in the
                // editor the blocker shows for 1.5 s through DelayedFinish; other platforms
                // continue at once.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    _uiBlocker.gameObject.SetActive(true);
                    _uiBlocker.SnapIn();
                    // Subscribes before ShowIOSPrompt because, for an already-prompted user,
                    // ShowIOSPrompt invokes OnComplete immediately.
                    _push.OnComplete += HandlePushComplete;
                    _push.ShowIOSPrompt();
                }
                else if (Application.isEditor)
                {
                    _uiBlocker.gameObject.SetActive(true);
                    _uiBlocker.SnapIn();
                    StartCoroutine(DelayedFinish(true));
                }
                else
                {
                    FinishRestart(true);
                }
                break;
            case MidavikAdCloseType.RateApp:
                // Subscribed before ShowRateDialogue; completion arrives on the next resume from
                // pause.
                _pukkRateManager.OnComplete += HandleShowRateDialogueComplete;
                _pukkRateManager.ShowRateDialogue();
                break;
        }
    }

    private void HandleShowRateDialogueComplete()
    {
        FinishRestart(true);
        _pukkRateManager.OnComplete -= HandleShowRateDialogueComplete;
    }

    /// <summary>
    /// Runs as a coroutine on this MonoBehaviour, so deactivating the object during the 1.5 s wait
    /// stops it before FinishRestart.
    /// </summary>
    private IEnumerator DelayedFinish(bool pCanContinue)
    {
        yield return new WaitForSeconds(1.5f);
        _uiBlocker.TweenOut(() => _uiBlocker.gameObject.SetActive(false));
        FinishRestart(pCanContinue);
    }

    private void HandlePushComplete()
    {
        // The blocker is deactivated only after its tween-out completes.
        _uiBlocker.TweenOut(() => _uiBlocker.gameObject.SetActive(false));
        _push.OnComplete -= HandlePushComplete;
        FinishRestart(true);
    }

    /// <summary>
    /// A failed long or short video falls back to a MidavikAd, which counts as another seen ad.
    /// </summary>
    private void HandleLongVideoFail()
    {
        AdProvider.instance.OnVideoAdClosed -= HandleLongVideoClosed;
        AdProvider.instance.OnExtAdFailed -= HandleLongVideoFail;
        Debug.LogWarning("Failed to show long video ad. Showing midavik ad");
        OpenProduct(CommunicationProduct.MidavikAd);
    }

    private void HandleShortVideoFail()
    {
        AdProvider.instance.OnVideoAdClosed -= HandleShortVideoClosed;
        AdProvider.instance.OnExtAdFailed -= HandleShortVideoFail;
        Debug.LogWarning("Failed to show short video ad. Showing midavik ad");
        OpenProduct(CommunicationProduct.MidavikAd);
    }

    private void HandleShortVideoClosed()
    {
        AdProvider.instance.OnVideoAdClosed -= HandleShortVideoClosed;
        AdProvider.instance.OnExtAdFailed -= HandleShortVideoFail;
        FinishRestart(true);
    }

    private void HandleLongVideoClosed()
    {
        AdProvider.instance.OnVideoAdClosed -= HandleLongVideoClosed;
        AdProvider.instance.OnExtAdFailed -= HandleLongVideoFail;

        FinishRestart(true);
    }

    private void HandlePremiumPopupClosed()
    {
        _premiumPopup.OnClosed -= HandlePremiumPopupClosed;
        // Only a player still on Free after the popup is capped; any other model, such as Premium
        // after a purchase, continues.
        bool canContinue = true;
        switch (_gameData.ApplicationData.GetPaymentModel())
        {
            case PaymentModel.Free:
                canContinue = false;
                break;
        }
        FinishRestart(canContinue);
    }

    private void FinishRestart(bool pCanContinue)
    {

        // Capping example: with MaxFreeLevel 5, max completed 8 leads to SetMaxLevel(5), and max
        // completed 3 leads to SetMaxLevel(3).
        if (!pCanContinue)
        {
            int maxCompletedLevel = _gameData.LevelData.GetMaxCompletedLevel();
            int maxAllowedLevel = Mathf.Min(maxCompletedLevel, _adsConfig.MaxFreeLevel);
            _gameData.LevelData.SetMaxLevel(maxAllowedLevel);
        }
        if (OnRestartCalculationComplete != null)
        {
            OnRestartCalculationComplete();
        }
    }

    /// <summary>
    /// Ext values go through AdProvider, Int values are in-game popups, MidavikAd and
    /// NoConnectionAd come from AdsConfig, and None marks no pick in GetRandomAdProduct.
    /// </summary>
    public enum CommunicationProduct
    {
        ExtVideoLong,
        ExtVideoShort,
        MidavikAd,
        IntInsale,
        IntPremiumPopup,
        NoConnectionAd,
        None,
    }

}
