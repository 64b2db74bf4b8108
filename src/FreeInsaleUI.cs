/*
 * Panel offering three choices. Each button raises OnClosed with the matching CloseType and then
 * hides the panel. Show animates the panel and background tweeners in, and Hide snaps them out
 * before the base class deactivates the container.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FreeInsaleUI : CanvasUI
{
    public enum CloseType
    {
        NotNow,
        EnableAds,
        OpenPremium
    }

    [Header("Tweeners")]
    [SerializeField] private MenuTweener _panelTweener;
    [SerializeField] private MenuTweener _backgroundTweener;

    [Header("Buttons")]
    [SerializeField] private Button _notNowButton;
    [SerializeField] private Button _enableAdsButton;
    [SerializeField] private Button _premiumInfoButton;
    
    private RestartManager _restartManager;

    public Action<CloseType> OnClosed;

    internal void Start()
    {
        _notNowButton.onClick.AddListener(HandleNotNowButtonClicked);    
        _enableAdsButton.onClick.AddListener(HandleEnableAdsButtonClicked);    
        _premiumInfoButton.onClick.AddListener(HandlePremiumInfoButtonClicked);
    }

    void HandleNotNowButtonClicked()
    {
        // Listeners run while the panel is still visible, and Hide follows them.
        if (OnClosed != null)
            OnClosed(CloseType.NotNow);
        Hide();
    }

    void HandleEnableAdsButtonClicked()
    {
        if (OnClosed != null)
            OnClosed(CloseType.EnableAds);
        Hide();
    }

    void HandlePremiumInfoButtonClicked()
    {
        if (OnClosed != null)
            OnClosed(CloseType.OpenPremium);
        Hide();
    }

    public override void Show()
    {
        base.Show();
        // Passing true ignores Time.timeScale, so the animation plays even while game time is
        // paused.
        _panelTweener.TweenIn(true);
        _backgroundTweener.TweenIn(true);
    }

    public override void Hide()
    {
        // Snapping out first leaves both tweeners in their out pose, so the next Show animates in
        // from there. SnapOut also initializes a tweener that has not run Init yet.
        _panelTweener.SnapOut();
        _backgroundTweener.SnapOut();
        base.Hide();
    }
}
