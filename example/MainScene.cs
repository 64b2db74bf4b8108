// The engine's part for the main scene, in place of its scene files: scene 0 holds the managers, scene 1 (loaded
// additively by SceneLoader) the UI canvas. It only makes objects and sets their serialized fields; all the rest is
// the game's own code as GameLoopManager joins it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MainScene
{
    /// <summary>
    /// Free-level limit for the ads config, which CreateAdsConfig copies into
    /// AdsConfig.MaxFreeLevel.
    /// </summary>
    public const int MaxFreeLevel = 3;

    /// <summary>
    /// One catalog instance is shared: the goldbar loot config and GameLoopManager both get this
    /// same object.
    /// </summary>
    private static AllCustomizationItems _allItems;
    /// <summary>
    /// One loot config instance is shared by GameOverState in scene 0 and GoldbarPanel in scene 1.
    /// </summary>
    private static GoldbarLootConfig _lootConfig;

    // Registers the scenes of the build and loads the first, as the player does at launch.
    public static void Load()
    {
        // The catalog and loot config must exist before the scene builders run, because BuildMain
        // and BuildUI read both statics.
        _allItems = CreateItems();
        _lootConfig = ScriptableObject.CreateInstance<GoldbarLootConfig>();
        Set(_lootConfig, "_allItems", _allItems);
        // Two loot levels in list order: price 100 with 3 items, then price 200 with 4 items.
        Set(_lootConfig, "_levels", new List<GoldbarLootLevel>
        {
            new GoldbarLootLevel { Price = 100, ItemCount = 3 },
            new GoldbarLootLevel { Price = 200, ItemCount = 4 },
        });
        // Registration order gives the scene indices, so BuildMain is scene 0 and BuildUI is scene
        // 1, and LoadScene(0) starts with the managers.
        EngineHost.AddScene(BuildMain);
        EngineHost.AddScene(BuildUI);
        EngineHost.LoadScene(0);
    }

    // The active object with that name, or null.
    public static GameObject Find(string pName)
    {
        // Linear scan over the transforms FindObjectsOfType returns, which are only active
        // objects; the first one with that name wins. The builders therefore give buttons distinct
        // names, such as "NotNow" and "PremiumNotNow", so a click reaches the intended one. Shared
        // names like "Container" resolve to whichever comes first.
        foreach (Transform transform in Object.FindObjectsOfType<Transform>())
        {
            if (transform.name == pName)
            {
                return transform.gameObject;
            }
        }
        return null;
    }

    private static void BuildMain()
    {
        var sceneLoader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
        Set(sceneLoader, "_sceneIndexNOTToLoad", new List<int>());
        var canvasUIManager = new GameObject("CanvasUIManager").AddComponent<CanvasUIManager>();
        // The string must match a canvas UI object's name; AddCanvasUI names each one after its
        // type, so "SplashUI" is the SplashUI screen.
        Set(canvasUIManager, "_visibleOnStart", new List<string> { "SplashUI" });
        Set(canvasUIManager, "_sceneLoader", sceneLoader);
        new GameObject("ApplicationEvents").AddComponent<ApplicationEvents>();
        new GameObject("AdProvider").AddComponent<AdProvider>();
        var levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();

        var restartManager = new GameObject("RestartManager").AddComponent<RestartManager>();
        Set(restartManager, "_adsConfig", CreateAdsConfig());
        // The blocker is an alpha-only tweener (TweenSetup.None, alpha true) that sits under the
        // RestartManager's own object.
        Set(restartManager, "_uiBlocker", Tweener("RestartBlocker", restartManager.transform, MenuTweener.TweenSetup.None, true));

        var gameOverState = new GameObject("GameOverState").AddComponent<GameOverState>();
        Set(gameOverState, "_goldbarLootConfig", _lootConfig);

        // GameLoopManager is built last so every manager it is wired to already exists; its
        // loop-state list holds only GameOverState.
        var loop = new GameObject("GameLoopManager").AddComponent<GameLoopManager>();
        Set(loop, "_canvasUIManager", canvasUIManager);
        Set(loop, "_allItems", _allItems);
        Set(loop, "_loopStates", new List<LoopState> { gameOverState });
        Set(loop, "_levelManager", levelManager);
        Set(loop, "_restartManager", restartManager);
    }

    private static void BuildUI()
    {
        var camera = new GameObject("UICamera").AddComponent<Camera>();
        // The canvas is 1920 units tall and scaled by 0.01 to 19.2 world units; an orthographic
        // size of 9.6 is half of that, so the canvas exactly fills the camera's height.
        camera.orthographicSize = 9.6f;
        // At z -10, looking along the default forward axis, the camera faces the canvas at z 0.
        camera.transform.position = new Vector3(0, 0, -10);
        var canvas = Ui("Canvas", null, 1080, 1920).transform;
        canvas.localScale = Vector3.one * 0.01f;
        canvas.gameObject.AddComponent<Canvas>().worldCamera = camera;
        canvas.gameObject.AddComponent<GraphicRaycaster>();
        // Each AddCanvasUI call overwrites this with the new screen's container, so the children
        // created after a call go under that screen.
        Transform container;

        // The menu, title and gift panels slide out to the bottom, top and right. Only menu and
        // title are in _menuTweeners; the gift tweener is passed separately.
        var splash = AddCanvasUI<SplashUI>(canvas, out container);
        var menu = Tweener("Menu", container, MenuTweener.TweenSetup.OutBottom);
        var title = Tweener("Title", container, MenuTweener.TweenSetup.OutTop);
        var gift = Tweener("Gift", container, MenuTweener.TweenSetup.OutRight);
        Set(splash, "_startButton", NewButton("Start", menu.transform));
        Set(splash, "_customizeButton", NewButton("Customize", menu.transform));
        Set(splash, "_logoButton", NewButton("Logo", title.transform));
        Set(splash, "_menuTweeners", new List<MenuTweener> { menu, title });
        Set(splash, "_giftButtonMenuTweener", gift);
        Set(splash, "_giftButton", NewButton("GiftButton", gift.transform));
        Set(splash, "_giftButtonText", NewText("GiftCount", gift.transform));

        var gameOver = AddCanvasUI<GameOverUI>(canvas, out container);
        Set(gameOver, "_levelsThisSessionText", NewText("LevelsThisSession", container));
        Set(gameOver, "_levelsTotalText", NewText("LevelsTotal", container));
        Set(gameOver, "_bankCoinsText", NewText("BankCoins", container));
        // The goldbar panel lives in the game-over container and reads the same loot config as
        // GameOverState.
        var goldbar = Ui("GoldbarPanel", container, 900, 200).AddComponent<GoldbarPanel>();
        Set(goldbar, "_goldbarLootConfig", _lootConfig);
        Set(goldbar, "_goldbarText", NewText("Goldbar", goldbar.transform));
        Set(goldbar, "_lootButton", NewButton("Loot", goldbar.transform));
        Set(gameOver, "_goldbarPanel", goldbar);
        Set(gameOver, "_customizeButton", NewButton("GameOverCustomize", container));
        Set(gameOver, "_level1Button", NewButton("Level1", container));
        Set(gameOver, "_restartCurrentLevelButton", NewButton("Restart", container));
        Set(gameOver, "_premiumButton", NewButton("GetPremium", container));

        var insale = AddCanvasUI<FreeInsaleUI>(canvas, out container);
        var insalePanel = Tweener("InsalePanel", container, MenuTweener.TweenSetup.OutBottom);
        Set(insale, "_panelTweener", insalePanel);
        Set(insale, "_backgroundTweener", Tweener("InsaleBackground", container, MenuTweener.TweenSetup.None, true));
        Set(insale, "_notNowButton", NewButton("NotNow", insalePanel.transform));
        Set(insale, "_enableAdsButton", NewButton("EnableAds", insalePanel.transform));
        Set(insale, "_premiumInfoButton", NewButton("PremiumInfo", insalePanel.transform));

        var premium = AddCanvasUI<PremiumPopUpUI>(canvas, out container);
        var packshots = Ui("Packshots", container, 1080, 1200).AddComponent<ScrollSnapRect>();
        // 5400 is five widths of 1080, so the snapping scroll rect's pages strip is five pages
        // wide. Each PremiumType name gets a Text labelled with that name.
        var pages = Ui("Pages", packshots.transform, 5400, 1200).transform;
        foreach (string page in System.Enum.GetNames(typeof(PremiumPopUpUI.PremiumType)))
        {
            NewText(page, pages).text = page;
        }
        var premiumButtons = Tweener("PremiumButtons", container, MenuTweener.TweenSetup.OutBottom);
        Set(premium, "_buttonPanelMenuTweener", premiumButtons);
        Set(premium, "_buyButton", NewButton("Buy", premiumButtons.transform));
        Set(premium, "_notNowButton", NewButton("PremiumNotNow", premiumButtons.transform));
        // Every UIBlockerPrefab call builds a separate prefab, so the premium, settings and IAP
        // test screens each hold their own.
        Set(premium, "_uiBlockerPrefab", UIBlockerPrefab());

        var settings = AddCanvasUI<SettingsUI>(canvas, out container);
        var settingsPanel = Tweener("SettingsPanel", container, MenuTweener.TweenSetup.OutTop);
        // The settings content and the language selector are siblings of the same size under the
        // settings panel; the settings screen is given both.
        var content = Ui("SettingsContent", settingsPanel.transform, 900, 1200).transform;
        var language = Ui("LanguageSelectUI", settingsPanel.transform, 900, 1200).AddComponent<LanguageSelectUI>();
        Set(language, "_backButton", NewButton("LanguageBack", language.transform));
        Set(settings, "_menuTweener", settingsPanel);
        Set(settings, "_backgroundTweener", Tweener("SettingsBackground", container, MenuTweener.TweenSetup.None, true));
        Set(settings, "_settingsContent", content.gameObject);
        Set(settings, "_languageSelectUI", language);
        Set(settings, "_closeButton", NewButton("SettingsClose", settingsPanel.transform));
        Set(settings, "_languageButton", NewButton("Language", content));
        Set(settings, "_restorePurchasesButton", NewButton("RestorePurchases", content));
        Set(settings, "_musicToggle", Ui("Music", content, 300, 100).AddComponent<Toggle>());
        Set(settings, "_sfxToggle", Ui("Sfx", content, 300, 100).AddComponent<Toggle>());
        Set(settings, "_uiBlockerPrefab", UIBlockerPrefab());

        var tutorial = AddCanvasUI<TutorialPopupUI>(canvas, out container);
        var tutorialPopup = Tweener("TutorialPopup", container, MenuTweener.TweenSetup.OutBottom);
        Set(tutorial, "_tutPopUITweener", tutorialPopup);
        Set(tutorial, "_understandButton", NewButton("Understand", tutorialPopup.transform));
        Set(tutorial, "_okButton", NewButton("TutorialOk", tutorialPopup.transform));

        var message = AddCanvasUI<ServerMessageUI>(canvas, out container);
        var messagePopup = Tweener("ServerMessagePopup", container, MenuTweener.TweenSetup.OutTop);
        Set(message, "_popupUITweener", messagePopup);
        Set(message, "_backgroundTweener", Tweener("ServerMessageBackground", container, MenuTweener.TweenSetup.None, true));
        Set(message, "_acceptButton", NewButton("Accept", messagePopup.transform));
        Set(message, "_closeButton", NewButton("ServerMessageClose", messagePopup.transform));

        // The hidden debug screen, with the debug toggles.
        var iapTest = Ui("IAPTestUI", canvas, 1080, 1920).AddComponent<IAPTestUI>();
        // These fields are assigned directly rather than through Set. Program.Show counts this
        // screen as visible only while this camera's object is active.
        iapTest._camera = new GameObject("IAPTestCamera").AddComponent<Camera>();
        iapTest._background = Tweener("IAPTestBackground", iapTest.transform, MenuTweener.TweenSetup.None, true);
        iapTest._tweener = Tweener("IAPTestPanel", iapTest.transform, MenuTweener.TweenSetup.OutRight);
        var panel = iapTest._tweener.transform;
        iapTest._statusText = NewText("IAPStatus", panel);
        iapTest._closeButton = NewButton("IAPClose", panel);
        iapTest._buyButton = NewButton("IAPBuy", panel);
        iapTest._freeButton = NewButton("IAPFree", panel);
        iapTest._uiBlockerPrefab = UIBlockerPrefab();
        DebugToggle<PremiumToggleButton>("PremiumToggle", panel);
        // A fresh helmet list with id 1, separate from the catalog's helmet objects; both unlock
        // toggles share this one list.
        var defaults = Items(CustomizationType.Helmet, 1);
        DebugToggle<UnlockItemsToggleButton>("UnlockItemsToggle", panel)._defaultItems = defaults;
        DebugToggle<UnlockAllItemsToggleButton>("UnlockAllItemsToggle", panel)._defaultItems = defaults;
    }

    /// <summary>
    /// Ids need not be contiguous (helmet 67, mouth 47); only the type and id pairs matter to
    /// AssetsData.
    /// </summary>
    private static AllCustomizationItems CreateItems()
    {
        var items = ScriptableObject.CreateInstance<AllCustomizationItems>();
        items.Helmets = Items(CustomizationType.Helmet, 1, 2, 3, 67);
        items.HelmetAttachments = Items(CustomizationType.HelmetAttachment, 1, 2);
        items.Eyes = Items(CustomizationType.Eyes, 1, 2, 3);
        items.Noses = Items(CustomizationType.Nose, 1, 2);
        items.Mouths = Items(CustomizationType.Mouth, 1, 2, 47);
        return items;
    }

    /// <summary>
    /// Each item gets the given type, its id, and a name made from both, e.g. (Helmet, 67) is named
    /// "Helmet 67". No ids gives an empty Entries list.
    /// </summary>
    private static CharacterCustomizationItems Items(CustomizationType pType, params int[] pIds)
    {
        var items = ScriptableObject.CreateInstance<CharacterCustomizationItems>();
        items.Entries = new List<CharacterCustomizationItem>();
        foreach (int id in pIds)
        {
            var item = ScriptableObject.CreateInstance<CharacterCustomizationItem>();
            item.Type = pType;
            item.Id = id;
            item.name = pType + " " + id;
            items.Entries.Add(item);
        }
        return items;
    }

    /// <summary>
    /// The top-level weights 40, 30 and 30 add to 100, and the in-house weights 30+20+20+20+10 also
    /// add to 100. Each prefab's OK action is what GetRandomMidavikAdInstance filters on: excluding
    /// OpenPremium drops PremiumAd and leaves a total of 70.
    /// </summary>
    private static AdsConfig CreateAdsConfig()
    {
        var config = ScriptableObject.CreateInstance<AdsConfig>();
        config.MaxFreeLevel = MaxFreeLevel;
        config.FreeInsaleProbability = 0.5f;
        config.LongAdWeight = 40;
        config.ShortAdWeight = 30;
        config.MidavikAdWeight = 30;
        Set(config, "_midavikAds", new List<MidavikAdConfig>
        {
            new MidavikAdConfig { Weight = 30, MidavikAdPrefab = AdPrefab<MidavikAd>("PremiumAd", MidavikAdCloseType.OpenPremium, true) },
            new MidavikAdConfig { Weight = 20, MidavikAdPrefab = AdPrefab<MidavikAd>("PushAd", MidavikAdCloseType.OpenPushNotifications, false) },
            new MidavikAdConfig { Weight = 20, MidavikAdPrefab = AdPrefab<MidavikAd>("RateAd", MidavikAdCloseType.RateApp, false) },
            new MidavikAdConfig { Weight = 20, MidavikAdPrefab = AdPrefab<FeelGoodMidavikAd>("FeelGoodAd", MidavikAdCloseType.Close, false) },
            new MidavikAdConfig { Weight = 10, MidavikAdPrefab = AdPrefab<NinetyNineRocketsMidavikAd>("RocketsAd", MidavikAdCloseType.Close, false) },
        });
        // The no-connection ad is kept out of the weighted list, so only GetNoConnectionAd returns
        // it.
        Set(config, "_noConnectionAd", AdPrefab<MidavikAd>("NoConnectionAd", MidavikAdCloseType.OpenPremium, false));
        return config;
    }

    // An in-house ad prefab: an alpha panel with its close and OK buttons (and its own parts by type).
    private static MidavikAd AdPrefab<T>(string pName, MidavikAdCloseType pOkAction, bool pShowBanner) where T : MidavikAd
    {
        // Subclass fields are set only when the built component is that subclass. This is why T =
        // MidavikAd gets just the shared panel and buttons.
        return EngineHost.Prefab(() =>
        {
            var ad = Ui(pName, null, 1080, 1920).AddComponent<T>();
            ad.OkButtonAction = pOkAction;
            var panel = Tweener("AdPanel", ad.transform, MenuTweener.TweenSetup.None, true);
            Set(ad, "_showBanner", pShowBanner);
            Set(ad, "_menuTweeners", new List<MenuTweener> { panel });
            Set(ad, "_closeButton", NewButton("AdClose", panel.transform));
            Set(ad, "_okButton", NewButton("AdOk", panel.transform));
            if (ad is FeelGoodMidavikAd)
            {
                Set(ad, "_text", NewText("AdText", panel.transform));
            }
            if (ad is NinetyNineRocketsMidavikAd)
            {
                Set(ad, "_openLinkButton", NewButton("OpenLink", panel.transform));
            }
            return (MidavikAd)ad;
        });
    }

    private static Transform UIBlockerPrefab()
    {
        return EngineHost.Prefab(() => Ui("UIBlocker", null, 1080, 1920).transform);
    }

    /// <summary>
    /// Builds a full-screen object named after the type, with a full-screen "Container" child
    /// stored in _container; the container is also handed back through pContainer.
    /// </summary>
    private static T AddCanvasUI<T>(Transform pCanvas, out Transform pContainer) where T : CanvasUI
    {
        var ui = Ui(typeof(T).Name, pCanvas, 1080, 1920).AddComponent<T>();
        pContainer = Ui("Container", ui.transform, 1080, 1920).transform;
        Set(ui, "_container", pContainer);
        return ui;
    }

    /// <summary>
    /// Panels default to 900 by 600; pAlpha defaults to false, so only callers passing true fade.
    /// </summary>
    public static MenuTweener Tweener(string pName, Transform pParent, MenuTweener.TweenSetup pDirection, bool pAlpha = false)
    {
        var tweener = Ui(pName, pParent, 900, 600).AddComponent<MenuTweener>();
        Set(tweener, "_tweenDirection", pDirection);
        Set(tweener, "_tweenAlpha", pAlpha);
        return tweener;
    }

    /// <summary>
    /// The Image is added before the Button, giving the button a graphic on the same 300 by 100
    /// object.
    /// </summary>
    public static Button NewButton(string pName, Transform pParent)
    {
        var button = Ui(pName, pParent, 300, 100);
        button.AddComponent<Image>();
        return button.AddComponent<Button>();
    }

    /// <summary>
    /// A button with a child text named pName + "Label", and the T component on the button's own
    /// object, which is what gets returned.
    /// </summary>
    private static T DebugToggle<T>(string pName, Transform pParent) where T : Component
    {
        var button = NewButton(pName, pParent);
        NewText(pName + "Label", button.transform);
        return button.gameObject.AddComponent<T>();
    }

    public static Text NewText(string pName, Transform pParent)
    {
        return Ui(pName, pParent, 600, 100).AddComponent<Text>();
    }

    public static GameObject Ui(string pName, Transform pParent, float pWidth, float pHeight)
    {
        // The RectTransform is passed to the constructor so the cast below is valid. SetParent
        // with false keeps the local size and position, and a null parent leaves the object at the
        // root.
        var ui = new GameObject(pName, typeof(RectTransform));
        ((RectTransform)ui.transform).sizeDelta = new Vector2(pWidth, pHeight);
        ui.transform.SetParent(pParent, false);
        return ui;
    }

    /// <summary>
    /// Private serialized fields are set by name, so each string must match the target's field name
    /// exactly.
    /// </summary>
    public static void Set(object pTarget, string pField, object pValue)
    {
        EngineHost.SetField(pTarget, pField, pValue);
    }
}
