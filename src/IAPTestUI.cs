/*
 * Debug panel for in-app purchases. While visible it shows live IAP status text, and it lets the
 * tester buy premium or switch the payment model to Free. It also records the latest purchase and
 * restore results. Init wires the buttons and IAP callbacks and starts with the camera off. Show
 * and HandleClose switch the camera, the visibility flag and both tweens together.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPTestUI : MonoBehaviour
{
    public MenuTweener _background;
    public MenuTweener _tweener;
    public Camera _camera;

    public Button _closeButton;
    public Button _buyButton;
    public Button _freeButton;
    public Transform _uiBlockerPrefab;

    public Text _statusText;
    private Transform _uiBlocker;
    private PukkIAP _iap;
    /// <summary>
    /// Hold the last result strings from the IAP callbacks; they stay empty until a purchase or
    /// restore reports back.
    /// </summary>
    private string _latestPurchaseState = string.Empty;
    private string _latestRestoreState = string.Empty;

    private GameData _gameData;
    private bool _isVisible;

    public void Init(GameData pData, PukkIAP pIAP)
    {
        _camera.gameObject.SetActive(false);
        _iap = pIAP;
        _gameData = pData;

        _closeButton.onClick.AddListener(HandleClose);
        _buyButton.onClick.AddListener(HandleBuy);

        _iap.OnPurchaseComplete += HandlePurchaseComplete;
        _iap.OnRestoreComplete += HandleRestoreComplete;

        _freeButton.onClick.AddListener(HandleFreeClicked);
    }

    private void HandleRestoreComplete(PurchaseResult pResult, string pMessage)
    {
        _latestRestoreState = pResult.ToString() + ". Msg: " + pMessage;
        HideUIBlocker();
    }

    private void HandleFreeClicked()
    {
        // Sets Free directly, with no purchase flow.
        _gameData.ApplicationData.SetPaymentModel(PaymentModel.Free);
    }

    private void HandleBuy()
    {
        // A blocker instance covers the panel while the purchase runs, and either completion
        // handler destroys it.
        ShowUIBlocker();
        _iap.BuyPremium();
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

    private void HandlePurchaseComplete(PurchaseResult pResult, string pMessage)
    {
        _latestPurchaseState = pResult.ToString() + ". " + pMessage;
        HideUIBlocker();
    }

    private void HandleClose()
    {
        _camera.gameObject.SetActive(false);
        _isVisible = false;
        _tweener.TweenOut();
        _background.TweenOut();
    }

    void Update()
    {
        // The status text is rebuilt every frame, but only while shown and after Init has supplied
        // the IAP object.
        if (!_isVisible) return;
        if (_iap == null) return;

        var text = "Service initialized " + _iap.IsInitialized();
        text += "\nLocalized Price: " + _iap.LocalizedPrice;
        text += "\nLocalized Description: " + _iap.LocalizedDescription;
        text += "\nLatest purchase state: " + _latestPurchaseState;
        text += "\nLatest restore state: " + _latestRestoreState;
        text += "\nPayment model: " + _gameData.ApplicationData.GetPaymentModel();

        _statusText.text = text;
    }

    internal void Show()
    {
        _camera.gameObject.SetActive(true);
        _isVisible = true;
        _background.TweenIn();
        _tweener.TweenIn();
    }
}
