/*
 * Drives the first menu: it tweens its elements in one second after Show, forwards the start,
 * customize and gift buttons as events, and raises OnLogoClickedTwice on the second logo click. A
 * gift count badge appears only while the menu is visible and the count is above zero; counts that
 * arrive during the delay are stored and shown when it ends. Hide snaps everything out and resets
 * the count and the visibility flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// This is the first menu the user sees.
/// Shows a gift button when there are unopened gifts.
/// </summary>
public class SplashUI : CanvasUI
{
    [SerializeField] 
    private Button          _startButton;
    [SerializeField] 
    private Button          _customizeButton;
    [SerializeField] 
    private Button          _logoButton;
    [SerializeField] 
    private List<MenuTweener>_menuTweeners;

    [Header("Gift button")]
    [SerializeField] 
    private Text            _giftButtonText;
    [SerializeField] 
    private MenuTweener     _giftButtonMenuTweener;
    [SerializeField] 
    private Button          _giftButton;
    
    public System.Action    OnStart;
    public System.Action    OnCustomize;
    public System.Action    OnGift;

    public System.Action    OnLogoClickedTwice;

    private int             _timesClickedLogo;
    private int             _unopenedGifts;
    private bool            _isVisible;

    private void Start()
    {
        _startButton.onClick.AddListener(HandleStartButtonClicked);
        _customizeButton.onClick.AddListener(HandleCustomizeButtonClicked);
        _giftButton.onClick.AddListener(HandleGiftButtonClicked);
        _logoButton.onClick.AddListener(HandleLogoButtonClicked);
    }

    private void HandleLogoButtonClicked()
    {
        _timesClickedLogo++;

        // The handler removes itself here and only Start adds it, so the event fires at most once
        // for this component.
        if (_timesClickedLogo == 2)
        {
            _logoButton.onClick.RemoveAllListeners();
            OnLogoClickedTwice?.Invoke();
        }
    }

    private void HandleGiftButtonClicked()
    {
        OnGift?.Invoke();
    }

    public override void Show()
    {
        _timesClickedLogo               = 0;
        StartCoroutine(DelayedShow());

        base.Show();
    }

    public void SetGifts(int pGifts)
    {
        // Keeps the largest count seen since the last Hide; for example, SetGifts(3) then
        // SetGifts(1) still shows 3.
        _unopenedGifts = Mathf.Max(_unopenedGifts, pGifts);
        
        if (_isVisible && _unopenedGifts > 0)
        {
            _giftButtonText.text = _unopenedGifts.ToString();
            _giftButtonMenuTweener.TweenIn();
        }
    }
    
    private IEnumerator DelayedShow()
    {
        // _isVisible stays false during this wait, so until now SetGifts only records the count.
        yield return new WaitForSeconds(1f);

        _isVisible = true;
        foreach (var tweener in _menuTweeners)
        {
            tweener.TweenIn(true, null);
        }

        if (_unopenedGifts > 0)
        {
            _giftButtonText.text = _unopenedGifts.ToString();
            _giftButtonMenuTweener.TweenIn();
        }
    }

    public override void Hide()
    {
        _isVisible = false;
        // Clearing the count means the next Show starts from whatever SetGifts supplies after
        // this.
        _unopenedGifts = 0;
        
        foreach (var tweener in _menuTweeners)
        {
            tweener.SnapOut();
        }

        _giftButtonMenuTweener.SnapOut();
        
        base.Hide();
    }

    private void HandleCustomizeButtonClicked()
    {
        OnCustomize?.Invoke();
    }

    private void HandleStartButtonClicked()
    {
        OnStart?.Invoke();
    }
}
