/*
 * Runs the settings panel: music and sound-effect toggles stored in the game data and applied to
 * MasterAudio, restoring purchases behind a blocker, and switching to a language sub-screen. Init
 * must come before Show, because Show reads the game data to sync the toggles. Escape closes the
 * panel only while the main content is showing; opening the language screen removes that
 * subscription and its back button adds it again. Closing tweens the menu out and raises OnClosed
 * before hiding the canvas.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user can toggle SFX and music, restore purchases and also go to language menu.
/// </summary>
public class SettingsUI : CanvasUI 
{
    public System.Action    OnClosed;

    [SerializeField] 
    private Button          _closeButton;
    [SerializeField] 
    private Transform       _uiBlockerPrefab;
    
    [Header("Containers")]
    [SerializeField] 
    private LanguageSelectUI    _languageSelectUI;
    [SerializeField] 
    private GameObject          _settingsContent;
    [SerializeField] 
    private MenuTweener         _menuTweener;
    [SerializeField] 
    private MenuTweener         _backgroundTweener;
    
    [Header("Settings buttons")]
    [SerializeField] 
    private Button      _languageButton;
    [SerializeField] 
    private Button      _restorePurchasesButton;
    [SerializeField] 
    private Toggle      _musicToggle;
    [SerializeField] 
    private Toggle      _sfxToggle;

    private PukkIAP     _iap;
    private GameData    _gameData;
    private Transform   _uiBlocker;

    public void Init(PukkIAP pIAP, GameData pGameData)
    {
        _iap = pIAP;
        _gameData = pGameData;
        UpdateSoundButtons();
    }

    private void Start()
    {
        // The panel opens on the main content with the language screen hidden.
        _settingsContent.SetActive(true);
        
        _languageSelectUI.OnBackClicked     += HandleLanguageBackClicked;
        _languageSelectUI.Hide();

        _languageButton.onClick.AddListener(HandleLanguageButtonClicked);
        _closeButton.onClick.AddListener(HandleCloseButtonClicked);
        _restorePurchasesButton.onClick.AddListener(HandleRestorePurchases);
        _musicToggle.onValueChanged.AddListener(HandleMusicToggle);
        _sfxToggle.onValueChanged.AddListener(HandleSFXToggle);
    }

    private void UpdateSoundButtons()
    {
        // Setting isOn raises onValueChanged when the value changes, so once Start has added the
        // listeners this also writes the stored values back and reapplies them to MasterAudio.
        var music = _gameData.ApplicationData.GetMusic();
        var sfx   = _gameData.ApplicationData.GetSfx();
        _musicToggle.isOn = music;
        _sfxToggle.isOn   = sfx;
    }

    private void HandleSFXToggle(bool pNewValue)
    {
        _gameData.ApplicationData.SetSfx(pNewValue);

        // Muting acts on the bus named SFX, so only sound routed to that bus follows this toggle.
        if (pNewValue)
        {
            MasterAudio.UnmuteBus("SFX", true);
        }
        else
        {
            MasterAudio.MuteBus("SFX");
        }
    }

    private void HandleMusicToggle(bool pNewValue)
    {
        _gameData.ApplicationData.SetMusic(pNewValue);
        
        if (pNewValue)
        {
            MasterAudio.UnmuteAllPlaylists();
        }
        else
        {
            MasterAudio.MuteAllPlaylists();
        }
    }

    private void HandleRestorePurchases()
    {
        ShowUIBlocker();
        
        // The handler removes itself on the first completion, so every restore attempt subscribes
        // again here.
        _iap.OnRestoreComplete              += HandleRestorePurchasesComplete;
        _iap.RestorePurchases();
    }

    private void HandleRestorePurchasesComplete(PurchaseResult pResult, string pMessage)
    {
        _iap.OnRestoreComplete              -= HandleRestorePurchasesComplete;
        Debug.Log("Restore complete with state " + pResult + ". Message " + pMessage);

        HideUIBlocker();
    }

    private void HandleCloseButtonClicked()
    {
        HideSettings();
    }

    private void HideSettings()
    {
        ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;

        // OnClosed and the base hide wait for the menu tween to finish, while the background
        // tweens out alongside it.
        _menuTweener.TweenOut(true, () =>
        {
            OnClosed?.Invoke();

            base.Hide();
        });
        
        _backgroundTweener.TweenOut(true, null);
    }

    public override void Show()
    {
        ApplicationEvents.instance.OnEscapePressed += HandleEscapePressed;
        
        UpdateSoundButtons();
        
        base.Show();

        _menuTweener.TweenIn(true, null);
        _backgroundTweener.TweenIn(true, null);
    }

    private void HandleEscapePressed()
    {
        HideSettings();
    }

    private void HandleLanguageButtonClicked()
    {
        // Dropping the escape handler stops escape from closing the whole settings panel while the
        // language screen is open.
        ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;
        
        _settingsContent.SetActive(false);
        _languageSelectUI.Show();
    }

    private void HandleLanguageBackClicked()
    {
        // Adds back the subscription that was removed when the language screen opened.
        ApplicationEvents.instance.OnEscapePressed += HandleEscapePressed;
        
        _settingsContent.SetActive(true);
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
}
