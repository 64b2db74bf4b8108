/*
 * Presents the end-of-game screen. Show fills the level counters, starts the goldbar panel and
 * displays the bank balance minus what the panel withdraws for the bar. The four buttons are wired
 * in Start and only forward clicks through public Action fields. The premium button is hidden on
 * every Show and appears only when ShowPremiumButton is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the levels completed, the bank and the goldbar after a game, with the restart, customize and premium buttons.
/// </summary>
public class GameOverUI : CanvasUI
{
    [SerializeField]
    private GoldbarPanel    _goldbarPanel;

    [Header("Buttons")]
    [SerializeField]
    private Button          _customizeButton;
    [SerializeField]
    private Button          _level1Button;
    [SerializeField]
    private Button          _restartCurrentLevelButton;
    [SerializeField]
    private Button          _premiumButton;

    [Header("Texts")]
    [SerializeField]
    private Text            _levelsThisSessionText;
    [SerializeField]
    private Text            _levelsTotalText;
    [SerializeField]
    private Text            _bankCoinsText;

    /// <summary>
    /// These are plain Action fields, not events: assigning with = replaces earlier listeners, and
    /// a null field makes the click do nothing.
    /// </summary>
    public Action           OnCustomizeButtonClicked;
    public Action           OnLevel1ButtonClicked;
    public Action           OnRestartCurrentLevelButtonClicked;
    public Action           OnPremiumButtonClicked;

    public GoldbarPanel GoldbarPanel
    {
        get { return _goldbarPanel; }
    }

    private void Start()
    {
        _customizeButton.onClick.AddListener(HandleCustomizeButtonClicked);
        _level1Button.onClick.AddListener(HandleLevel1ButtonClicked);
        _restartCurrentLevelButton.onClick.AddListener(HandleRestartCurrentLevelButtonClicked);
        _premiumButton.onClick.AddListener(HandlePremiumButtonClicked);
    }

    public void Show(int pLevelsThisSession, int pLevelsTotal, int pGoldbarCoins, int pGoldLevel, int pBankCoins, bool pHasEnoughItems)
    {
        base.Show();
        // Every Show hides the premium button again, so a caller that wants it visible must call
        // ShowPremiumButton after Show.
        HidePremiumButton();

        _levelsThisSessionText.text = pLevelsThisSession.ToString();
        _levelsTotalText.text = pLevelsTotal.ToString();

        // GoldbarPanel.Show returns the bank withdrawal, which is clamped between 0 and the bank
        // balance, so the text shows the bank after filling the bar. Example: price 100, goldbar
        // 70, bank 50 withdraws 30 and shows 20. With bank 10 it withdraws 10 and shows 0. With
        // goldbar 120 it withdraws 0 and shows the full bank.
        _bankCoinsText.text = (pBankCoins - _goldbarPanel.Show(pGoldbarCoins, pGoldLevel, pBankCoins, pHasEnoughItems)).ToString();
    }

    public void ShowPremiumButton()
    {
        _premiumButton.gameObject.SetActive(true);
    }

    public void HidePremiumButton()
    {
        _premiumButton.gameObject.SetActive(false);
    }

    private void HandleCustomizeButtonClicked()
    {
        OnCustomizeButtonClicked?.Invoke();
    }

    private void HandleLevel1ButtonClicked()
    {
        OnLevel1ButtonClicked?.Invoke();
    }

    private void HandleRestartCurrentLevelButtonClicked()
    {
        OnRestartCurrentLevelButtonClicked?.Invoke();
    }

    private void HandlePremiumButtonClicked()
    {
        OnPremiumButtonClicked?.Invoke();
    }
}
