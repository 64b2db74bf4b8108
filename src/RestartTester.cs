/*
 * Restart test bench that builds its own GameData and services. On Space it applies the
 * inspector's max level and payment model and asks RestartManager to restart from _levelToRestart.
 */
using UnityEngine;

public class RestartTester : MonoBehaviour
{
    [SerializeField]
    private RestartManager _restartManager = null;

    [SerializeField]
    private AllCustomizationItems _allItems = null;

    [SerializeField]
    private PaymentModel _paymentModel;

    [SerializeField]
    private int _levelToRestart;

    [SerializeField]
    private int _userMaxLevel;

    private GameData _data;
    private PukkIAP _iap;
    private PremiumPopUpUI _premiumPopup;
    private PukkPushNotifications _push;
    private PukkAnalytics _analytics;
    private PukkRateManager _pukkRateManager;

    void Start()
    {
        // The order follows the constructors' needs: analytics takes the data, push and the rate
        // manager take analytics, and RestartManager gets all of them before any restart is
        // requested.
        _data = new GameData(_allItems);
        _analytics = new PukkAnalytics(_data);
        _push = new PukkPushNotifications(_data, _analytics);
        _pukkRateManager = new PukkRateManager(_analytics);
        _restartManager.Init(_data, _push, _pukkRateManager, _analytics);
        _iap = new PukkIAP(_data);

        _premiumPopup = FindObjectOfType<PremiumPopUpUI>();
        // With no PremiumPopUpUI in the scene, this returns after a warning, and
        // RestartManager.Init has already run by then.
        if (_premiumPopup == null)
        {
            Debug.LogWarning("No premium popup scene active. Drag it into this scene. And Free insale UI");
            return;
        }
        _premiumPopup.Init(_iap);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            HandleRestart();
        }
    }

    private void HandleRestart()
    {
        _data.LevelData.SetMaxLevel(_userMaxLevel);
        _data.ApplicationData.SetPaymentModel(_paymentModel);
        _restartManager.OnRestartCalculationComplete += HandleRestartComplete;
        _restartManager.RequestRestart(_levelToRestart);
    }

    private void HandleRestartComplete()
    {
        // One-shot subscription, removed as soon as the calculation reports back.
        _restartManager.OnRestartCalculationComplete -= HandleRestartComplete;
    }
}
