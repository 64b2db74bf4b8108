/*
 * Shows the premium offer panel on a paging scroll view opened at a chosen page, and closes
 * through Not Now, escape or a finished purchase. Buying attaches a purchase-complete handler and
 * covers the panel with a blocker instance until the store reports back, whatever the result. Init
 * must run before the buttons are used, since it supplies the IAP object and adds the button
 * listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI that shows the different options for premium, including pukkSaves and gold pukks. 
/// The panel can be anchorded at a specific premium item.
/// </summary>
public class PremiumPopUpUI : CanvasUI 
{
  [SerializeField]
  private Transform   _uiBlockerPrefab;

  [Header("Tweeners")]
  [SerializeField] 
  private MenuTweener _buttonPanelMenuTweener;
  
  [Header("Not Now button")]
  [SerializeField] 
  private Button      _notNowButton;
  
  [Header("Buy button")]
  [SerializeField] 
  private Button      _buyButton;

  /// <summary>
  /// The declaration order is the page index that Show uses: Premiumbox is 0 and GoldPukk is 4.
  /// </summary>
  public enum PremiumType
  {
    Premiumbox,
    PukkSaves,
    NoCommercial,
    Levels,
    GoldPukk,
  };

  private PukkIAP     _iap;
  public Action       OnClosed;
  private Transform   _uiBlocker;

  internal void Init(PukkIAP pIAP)
  {
    _iap = pIAP;
    
    _notNowButton.onClick.AddListener(HandleNotNow);
    _buyButton.onClick.AddListener(HandleBuy);
  }

  private void HandleEscapePressed()
  {
    Hide();
  }

  private void HandleNotNow()
  {
    Hide();
  }

  private void HandleBuy()
  {
    // Subscribed before BuyPremium, so a completion reported during that call is still handled.
    _iap.OnPurchaseComplete     += HandlePurchaseComplete;
    ShowUIBlocker();
    _iap.BuyPremium();
  }

  private void HandlePurchaseComplete(PurchaseResult pResult, string pIdentifier)
  {
    _iap.OnPurchaseComplete     -= HandlePurchaseComplete;
    
    HideUIBlocker();
    Hide();
  }
  
  private void ShowUIBlocker()
  {
    _uiBlocker = Instantiate(_uiBlockerPrefab);
    _uiBlocker.SetParentAtZero(transform);
  }
  
  private void HideUIBlocker()
  {
    if (_uiBlocker != null)
    {
      Destroy(_uiBlocker.gameObject);
    }
  }

  public override void Hide()
  {
    ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;

    _buttonPanelMenuTweener.TweenOut(true,null);
    
    OnClosed?.Invoke();
    
    base.Hide();
  }

  public void Show(PremiumType startAtPackshot = PremiumType.GoldPukk)
    {
        base.Show();
        
        ApplicationEvents.instance.OnEscapePressed += HandleEscapePressed;
        
        GetComponentInChildren<ScrollSnapRect>().startingPage = (int) startAtPackshot;
        GetComponentInChildren<ScrollSnapRect>().Start();
        _buttonPanelMenuTweener.TweenIn(true,null);
   }
}
