/*
 * Sets up the main scene when the canvas manager raises OnAllUILoaded. It builds GameData and the
 * services in dependency order, hands them to the scene's UIs and then waits for the splash
 * screen. Starting from the splash hides it and begins the first loop state. Each ended state
 * hands over to the next one in list order one frame later, wrapping to the first. EndGameLoop
 * cancels a pending handover and returns to the splash, showing the current loot box count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start of the main scene: creates the data and services once all UIs are loaded,
/// initialises the UIs and runs the loop states in turn.
/// </summary>
public class GameLoopManager : MonoBehaviour
{
    [SerializeField]
    private CanvasUIManager         _canvasUIManager;
    [SerializeField]
    private AllCustomizationItems   _allItems;
    [SerializeField]
    private List<LoopState>         _loopStates;
    [SerializeField]
    private LevelManager            _levelManager;
    [SerializeField]
    private RestartManager          _restartManager;

    private GameData                _gameData;
    private PukkAnalytics           _analytics;
    private PukkPushNotifications   _push;
    private PukkRateManager         _rateManager;
    private PukkIAP                 _iap;
    private SplashUI                _splashUI;
    private IAPTestUI               _iapTestUI;
    private Coroutine               _nextStateRoutine;

    private void Awake()
    {
        _canvasUIManager.OnAllUILoaded += HandleAllUILoaded;
    }

    private void HandleAllUILoaded()
    {
        // Unsubscribing first makes setup run once; another raise would otherwise build a second
        // GameData and services and re-init every UI.
        _canvasUIManager.OnAllUILoaded -= HandleAllUILoaded;

        // Order matters: each service takes objects built on earlier lines, so GameData comes
        // first and analytics comes before push and the rate manager.
        _gameData = new GameData(_allItems);
        _analytics = new PukkAnalytics(_gameData);
        _push = new PukkPushNotifications(_gameData, _analytics);
        _rateManager = new PukkRateManager(_analytics);
        _iap = new PukkIAP(_gameData);

        _restartManager.Init(_gameData, _push, _rateManager, _analytics);
        // Each of these UIs must be present and active, since FindObjectOfType gives null for a
        // missing or inactive one and the Init call on it would then throw.
        FindObjectOfType<PremiumPopUpUI>().Init(_iap);
        FindObjectOfType<SettingsUI>().Init(_iap, _gameData);
        FindObjectOfType<TutorialPopupUI>().Init();
        FindObjectOfType<GameOverState>().Init(this, _gameData, _levelManager, _restartManager);

        _iapTestUI = FindObjectOfType<IAPTestUI>();
        _iapTestUI.Init(_gameData, _iap);

        // Every toggle of both kinds gets the shared GameData; if none exist the loops do nothing.
        foreach (var toggle in FindObjectsOfType<UnlockItemsToggleButton>())
        {
            toggle.Init(_gameData);
        }

        foreach (var toggle in FindObjectsOfType<UnlockAllItemsToggleButton>())
        {
            toggle.Init(_gameData);
        }

        _splashUI = FindObjectOfType<SplashUI>();
        // The splash handlers are attached only after all setup, so a splash start cannot reach
        // the loop states before the data and services exist.
        _splashUI.OnStart += HandleSplashStart;
        _splashUI.OnLogoClickedTwice += HandleLogoClickedTwice;
    }

    private void HandleSplashStart()
    {
        CanvasUIManager.Instance.HideUI("SplashUI");
        // The loop always begins at the first listed state, so the list must hold at least one
        // entry or this index throws.
        _loopStates[0].Begin();
    }

    private void HandleLogoClickedTwice()
    {
        _iapTestUI.Show();
    }

    // The next state starts on the next frame, unless the loop ends first.
    internal void HandleStateEnded(LoopState pState)
    {
        // Example with three states: ending index 2 gives (2 + 1) % 3 = 0, so the loop wraps to
        // the first. A state not in the list gives IndexOf -1, which also leads to the first
        // state.
        var nextState = _loopStates[(_loopStates.IndexOf(pState) + 1) % _loopStates.Count];
        // The routine is kept so EndGameLoop can cancel a handover that has not run yet.
        _nextStateRoutine = StartCoroutine(StartStateNextFrame(nextState));
    }

    private IEnumerator StartStateNextFrame(LoopState pState)
    {
        yield return null;
        // This is cleared before Begin, so a state that ends inside its own Begin can store its
        // new handover routine without it being wiped afterwards.
        _nextStateRoutine = null;
        pState.Begin();
    }

    public void EndGameLoop(ApplicationState pState)
    {
        // Only a handover still waiting for its frame is stopped; a state already running is not
        // ended here.
        if (_nextStateRoutine != null)
        {
            StopCoroutine(_nextStateRoutine);
            _nextStateRoutine = null;
        }

        Debug.Log("Game loop ended with state " + pState);

        CanvasUIManager.Instance.ShowUI("SplashUI");
        _splashUI.SetGifts(_gameData.AssetsData.GetCurrentLootBoxes().Count);
    }
}
