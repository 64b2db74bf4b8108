/*
 * Drives the game-over screen as a loop state: on start it shows session and total progress, moves
 * coins from the bank into the goldbar, and then waits for a choice on GameOverUI. Restart choices
 * finish only when RestartManager reports completion. Customize and loot end the whole game loop
 * into another application state. Init must run before the state starts.
 */
using System;
using UnityEngine;

public class GameOverState : LoopState
{
    /// <summary>
    /// Supplies the per-level goldbar price, the random loot roll and the check for whether enough
    /// items remain.
    /// </summary>
    [SerializeField]
    private GoldbarLootConfig _goldbarLootConfig = null;

    private GameData _gameData;
    private GameLoopManager _loopMan;
    private LevelManager _levelManager;
    private GameOverUI _gameOverUI;
    private RestartManager _restartManager;
    private PremiumPopUpUI _premiumPopup;

    public Action<float> OnStartedGoldBarCountdown;
    public Action OnCustomizeButtonClicked;
    public Action OnLootButtonClicked;
    public Action OnRestartClicked;

    /// <summary>
    /// Finds PremiumPopUpUI and GameOverUI in the scene with FindObjectOfType, so both must be
    /// present when this runs. base.Init runs last, after every handler is attached.
    /// </summary>
    public void Init(GameLoopManager pLoopMan, GameData pGameData, LevelManager pLevelManager, RestartManager pRestartManager)
    {
        _loopMan = pLoopMan;
        _gameData = pGameData;
        _levelManager = pLevelManager;
        _restartManager = pRestartManager;
        _premiumPopup = FindObjectOfType<PremiumPopUpUI>();
        _gameOverUI = FindObjectOfType<GameOverUI>();
        _gameOverUI.GoldbarPanel.OnLootButtonClicked += HandleLootButtonClicked;
        _gameOverUI.GoldbarPanel.OnCountdown += HandleGoldbarPanelCountdown;
        _gameOverUI.OnCustomizeButtonClicked += HandleCustomizeButtonClicked;
        _gameOverUI.OnLevel1ButtonClicked += HandleLevel1ButtonClicked;
        _gameOverUI.OnRestartCurrentLevelButtonClicked += HandleRestartCurrentLevelButtonClicked;
        _gameOverUI.OnPremiumButtonClicked += HandlePremiumButtonClicked;

        base.Init(pLoopMan);
    }

    private void HandlePremiumButtonClicked()
    {
        _premiumPopup.OnClosed += HandlePremiumPopupClosed;

        _premiumPopup.Show(PremiumPopUpUI.PremiumType.GoldPukk);
    }

    private void HandleGoldbarPanelCountdown(float pDuration)
    {
        if (OnStartedGoldBarCountdown != null)
        {
            OnStartedGoldBarCountdown(pDuration);
        }
    }

    private void HandleLevel1ButtonClicked()
    {
        _gameOverUI.Hide();
        // The level 1 restart marks the run as starting from the beginning. The current-level
        // restart below leaves this flag untouched and restarts from the highest completed level.
        _gameData.LevelData.StartFromBeginning = true;

        _restartManager.OnRestartCalculationComplete += HandleRestartCalculationComplete;
        _restartManager.RequestRestart(1);
    }

    private void HandleRestartCurrentLevelButtonClicked()
    {
        _gameOverUI.Hide();

        _restartManager.OnRestartCalculationComplete += HandleRestartCalculationComplete;
        _restartManager.RequestRestart(_gameData.LevelData.GetMaxCompletedLevel());
    }

    private void HandleRestartCalculationComplete()
    {
        // Unsubscribed first, so a later restart request does not reach this handler again.
        // OnRestartClicked is raised before the state ends.
        _restartManager.OnRestartCalculationComplete -= HandleRestartCalculationComplete;
        if (OnRestartClicked != null)
        {
            OnRestartClicked();
        }

        EndState();
    }

    private void HandleCustomizeButtonClicked()
    {
        EndState();
        _loopMan.EndGameLoop(ApplicationState.Customize);
    }

    private void HandleLootButtonClicked()
    {
        _gameData.GoldData.ClearGoldbar();

        var unlockedItems = _gameData.AssetsData.GetUnlockedItems();
        // The loot roll uses the gold level from before the increment below. At gold level 3 the
        // items come from level 3 and the saved level becomes 4.
        var lootItems = _goldbarLootConfig.GetRandomItems(_gameData.GoldData.GetGoldLevel(), unlockedItems);

        _gameData.AssetsData.SetCurrentLootBoxes(lootItems);

        var currentLevel = _gameData.GoldData.GetGoldLevel() + 1;
        _gameData.GoldData.SetGoldLevel(currentLevel);

        EndState();
        _loopMan.EndGameLoop(ApplicationState.Loot);
    }

    protected override void StartState()
    {
        // All counts are read before the bank-to-goldbar transfer at the end, so the UI receives
        // the coin numbers from before that transfer.
        var completedLevelsSession = _levelManager.CompletedLevelsThisSession;
        var completedLevelsTotal = _gameData.LevelData.GetMaxCompletedLevel();
        var coinsInGoldbar = _gameData.GoldData.GetGoldbarCoins();
        var goldbarLevel = _gameData.GoldData.GetGoldLevel();
        var coinsInBank = _gameData.GoldData.GetBankCoins();
        var hasEnoughItems = _goldbarLootConfig.HasEnoughItems(goldbarLevel, _gameData.AssetsData.GetUnlockedItems());

        _gameOverUI.Show(completedLevelsSession, completedLevelsTotal, coinsInGoldbar, goldbarLevel, coinsInBank, hasEnoughItems);

        if (_gameData.ApplicationData.GetPaymentModel() != PaymentModel.Premium)
        {
            _gameOverUI.ShowPremiumButton();
        }

        // GoldbarPanel decides how much of the bank goes toward this level's price. That same
        // amount is removed from the bank and added to the goldbar.
        var price = _goldbarLootConfig.GetPrice(goldbarLevel);
        var coinsToWithdraw = GoldbarPanel.GetWithdrawAmount(price, coinsInBank, coinsInGoldbar);

        _gameData.GoldData.WithdrawFromBank(coinsToWithdraw);
        _gameData.GoldData.AddCoinsToGoldbar(coinsToWithdraw);
        base.StartState();
    }

    private void HandlePremiumPopupClosed()
    {
        // The button is hidden only if the payment model is Premium once the popup closes; closing
        // without buying keeps it visible.
        if (_gameData.ApplicationData.GetPaymentModel() == PaymentModel.Premium)
        {
            _gameOverUI.HidePremiumButton();
        }
        _premiumPopup.OnClosed -= HandlePremiumPopupClosed;
    }

    protected override void EndState()
    {
        _gameOverUI.Hide();
        base.EndState();
    }
}
