/*
 * Base class for ad overlays. On Start it registers for the escape key, animates its tweeners in,
 * wires the optional close and OK buttons and may show a bottom banner. Every way out goes through
 * Close, which reports a MidavikAdCloseType to OnClose once and destroys the object. OnDestroy
 * unregisters and hides the banner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs an ad prefab with a weight limited to the range 0–100 in the Inspector.
/// </summary>
[Serializable]
public class MidavikAdConfig
{
    [Range(0, 100)]
    public int Weight;
    public MidavikAd MidavikAdPrefab;
}

public class MidavikAd : MonoBehaviour
{
    public Action<MidavikAdCloseType> OnClose;
    /// <summary>
    /// Close type reported when the OK button is pressed; the close button and the escape key
    /// always report Close.
    /// </summary>
    public MidavikAdCloseType OkButtonAction;
    //Show banner for this ad type
    [SerializeField] private bool _showBanner = false;
    [SerializeField] private Button _closeButton;
    [SerializeField] private Button _okButton;
    [SerializeField] private List<MenuTweener> _menuTweeners;

    void Start()
    {
        ApplicationEvents.instance.OnEscapePressed += this.HandleEscapePressed;
        
        // Without an AdProvider, the ad deactivates itself and skips button wiring, tweens and the
        // banner.
        if (AdProvider.instance == null)
        {
            Debug.LogError("Missing AdProvider!");
            this.gameObject.SetActive(false);
            return;
        }
        
        foreach (var menuTweener in this._menuTweeners)
        {
            menuTweener.TweenIn();
        }

        if (_closeButton != null)
        {
            _closeButton.onClick.AddListener(HandleCloseButtonClicked);
        }

        if (_okButton != null)
        {
            _okButton.onClick.AddListener(HandleOkButtonClicked);
        }

        if (_showBanner)
        {
            AdProvider.instance.ShowBannerAdBottom();
        }
    }

    private void HandleEscapePressed()
    {
        this.Close(MidavikAdCloseType.Close);
    }

    void HandleOkButtonClicked()
    {
        this.Close(this.OkButtonAction);
    }

    void HandleCloseButtonClicked()
    {
        this.Close(MidavikAdCloseType.Close);
    }

    private void OnDestroy()
    {
        // Removing a handler that Close already removed does nothing, so both paths can
        // unsubscribe safely.
        ApplicationEvents.instance.OnEscapePressed -= this.HandleEscapePressed;
        // Hides the banner only for ad types that showed one.
        if (_showBanner && AdProvider.instance != null)
        {
            AdProvider.instance.HideBannerAd();
        }
        
    }

    protected void Close(MidavikAdCloseType pCloseType)
    {
        ApplicationEvents.instance.OnEscapePressed -= this.HandleEscapePressed;
        if (this.OnClose != null)
        {
            this.OnClose(pCloseType);
        }

        // Clearing OnClose stops the callback from firing twice if Close is reached again before
        // Destroy takes effect at the end of the frame.
        this.OnClose = null;
        Destroy(this.gameObject);
    }
}
