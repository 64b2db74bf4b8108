/*
 * xUnit facts that start the game with Play.Start, click its buttons by name and advance the
 * simulated clock with EngineHost.Run, then check which UIs are visible, their texts and the
 * values held in Play.Data. Saved progress is seeded by handing Play.Start a callback, such as
 * SavedProgress, that writes into PlayerPrefsElite. The last fact builds its own scene inside
 * Play.Load instead and places five MenuTweener objects around an orthographic camera to check
 * where they start and how they tween in and out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Seeds a saved game at max level 5 with 150 bank coins; the game-over fact expects 100 of
    /// them to move into a 100-coin goldbar, leaving 50 in the bank.
    /// </summary>
    private static void SavedProgress()
    {
        PlayerPrefsElite.SetInt("max_level", 5);
        PlayerPrefsElite.SetInt("bank_coins", 150);
    }

    [Fact]
    public void StartLoadsTheScenesRegistersTheUIsAndInitialisesThem()
    {
        Play.Start();

        Assert.True(SceneManager.GetSceneByBuildIndex(1).isLoaded);
        Assert.True(Play.Visible("Start"));
        Assert.False(Play.Visible("Restart"));
        Assert.False(Play.Visible("RestartBlocker"));
        Assert.NotNull(Play.Data);
        var manager = CanvasUIManager.Instance;
        Assert.Equal("GameOverUI", manager.ShowUI("GameOverUI").name);
        Assert.True(Play.Visible("Restart"));
        manager.HideUI("GameOverUI");
        Assert.False(Play.Visible("Restart"));
        Assert.Equal("SplashUI", manager.GetUI("SplashUI").name);
        // Asking for an unknown UI throws nothing: it logs the two messages checked below, and
        // GetUI returns null.
        manager.ShowUI("Nothing");
        Assert.Null(manager.GetUI("Nothing"));
        Assert.True(Play.Logged("No such ui found: Nothing") && Play.Logged("Found no UI with name Nothing"));
    }

    [Fact]
    public void SplashTweensItsMenuInAndRaisesItsEvents()
    {
        Play.Start();
        var splash = Play.Find<SplashUI>();
        var raised = new List<string>();
        splash.OnCustomize += () => raised.Add("customize");
        splash.OnGift += () => raised.Add("gift");
        var menu = MainScene.Find("Menu").transform;
        // The menu starts below the view and is tweened up to y 0 during the following second.
        Assert.True(menu.position.y < -9);

        EngineHost.Run(1);
        splash.SetGifts(2);
        Play.Click("Customize");
        Play.Click("GiftButton");
        // The first Logo click leaves IAPTestCamera hidden; only the second one shows it.
        Play.Click("Logo");
        Assert.False(Play.Visible("IAPTestCamera"));
        Play.Click("Logo");

        Assert.Equal(0, menu.position.y, 3);
        Assert.Equal("2", Play.Text("GiftCount"));
        // Events are recorded in click order, so Customize before GiftButton gives this sequence.
        Assert.Equal(new[] { "customize", "gift" }, raised);
        Assert.True(Play.Visible("IAPTestCamera"));
        Play.Click("Start");
        Assert.False(Play.Visible("Start"));
        Assert.True(Play.Visible("Restart"));
    }

    [Fact]
    public void GameOverShowsTheLevelsAndFillsTheGoldbarFromTheBank()
    {
        Play.Start(SavedProgress);
        Play.Click("Start");
        EngineHost.Run(2);

        Assert.Equal("5", Play.Text("LevelsTotal"));
        // 150 bank coins minus the 100 withdrawn into the now full 100/100 goldbar leaves 50.
        Assert.Equal("50", Play.Text("BankCoins"));
        Assert.Equal("100/100", Play.Text("Goldbar"));
        Assert.Equal(50, Play.Data.GoldData.GetBankCoins());
        Assert.Equal(100, Play.Data.GoldData.GetGoldbarCoins());
        Assert.True(Play.Visible("Loot"));
        Assert.True(Play.Visible("GetPremium"));
    }

    [Fact]
    public void GameOverHidesThePremiumButtonForPremiumAndTheLootButtonWithoutThePrice()
    {
        Play.Start(() => PlayerPrefsElite.SetInt("bank_coins", 40));
        Play.Data.ApplicationData.SetPaymentModel(PaymentModel.Premium);
        Play.Click("Start");
        EngineHost.Run(2);

        // 40 coins is below the price of 100, so all 40 go into the goldbar and Loot stays hidden;
        // the premium model hides GetPremium.
        Assert.Equal("40/100", Play.Text("Goldbar"));
        Assert.False(Play.Visible("Loot"));
        Assert.False(Play.Visible("GetPremium"));
    }

    [Fact]
    public void LootClearsTheGoldbarStoresLockedItemsAndEndsTheLoop()
    {
        Play.Start(SavedProgress);
        // Helmet 1 is unlocked beforehand so the loot can be checked to leave it out.
        Play.Data.AssetsData.UnlockHelmet(1);
        Play.Click("Start");
        EngineHost.Run(2);
        Play.Click("Loot");
        EngineHost.Run(1.5f);

        var data = Play.Data;
        var loot = data.AssetsData.GetCurrentLootBoxes();
        Assert.Equal(3, loot.Select(item => item.name).Distinct().Count());
        Assert.DoesNotContain(loot, item => item.name == "Helmet 1");
        Assert.Equal(0, data.GoldData.GetGoldbarCoins());
        // Looting empties the goldbar and raises the gold level to 2.
        Assert.Equal(2, data.GoldData.GetGoldLevel());
        Assert.True(Play.Logged("Game loop ended with state Loot"));
        // The gift count matches the three loot items.
        Assert.Equal("3", Play.Text("GiftCount"));
        EngineHost.Run(1);
        Assert.False(Play.Visible("Restart"));

        // In a second round, GameOverCustomize is clicked straight after Start, without advancing
        // time, and still ends the loop and returns to the Start screen.
        Play.Click("Start");
        Play.Click("GameOverCustomize");
        Assert.True(Play.Logged("Game loop ended with state Customize"));
        Assert.True(Play.Visible("Start"));
    }

    /// <summary>
    /// Builds a tweener named after its direction under Canvas; ScaleSetting is a non-public nested
    /// enum, so it is reached by reflection, and pScale must be one of its member names or
    /// Enum.Parse throws.
    /// </summary>
    private static MenuTweener Tweener(MenuTweener.TweenSetup pDirection, string pScale = "None")
    {
        var tweener = MainScene.Tweener(pDirection.ToString(), MainScene.Find("Canvas").transform, pDirection, pDirection == MenuTweener.TweenSetup.None);
        var scaleType = typeof(MenuTweener).GetNestedType("ScaleSetting", BindingFlags.NonPublic);
        MainScene.Set(tweener, "_scaleDirection", System.Enum.Parse(scaleType, pScale));
        return tweener;
    }

    [Fact]
    public void MenuTweenersStartOutAndTweenInAndOutInEachDirection()
    {
        Play.Fresh();
        MenuTweener right = null, left = null, top = null, bottom = null, fade = null;
        Play.Load(() =>
        {
            var camera = new GameObject("Camera").AddComponent<Camera>();
            // An orthographic size of 9.6 is the half-height of the view, and the 0.01 canvas
            // scale turns canvas units into world units divided by 100.
            camera.orthographicSize = 9.6f;
            var canvas = MainScene.Ui("Canvas", null, 1080, 1920);
            canvas.transform.localScale = Vector3.one * 0.01f;
            canvas.AddComponent<Canvas>().worldCamera = camera;
            right = Tweener(MenuTweener.TweenSetup.OutRight);
            left = Tweener(MenuTweener.TweenSetup.OutLeft);
            top = Tweener(MenuTweener.TweenSetup.OutTop);
            bottom = Tweener(MenuTweener.TweenSetup.OutBottom);
            fade = Tweener(MenuTweener.TweenSetup.None, "Both");
        });

        // 900x600 at 0.01 scale beside a camera 9.6 high and 5.4 wide
        Assert.Equal(14.4f, right.transform.position.x, 3);
        // 14.4 is the 5.4 half-width plus 9, the 900 width at 0.01 scale.
        Assert.Equal(-14.4f, left.transform.position.x, 3);
        // 15.6 is the 9.6 half-height plus 6, the 600 height at 0.01 scale.
        Assert.Equal(15.6f, top.transform.position.y, 3);
        Assert.Equal(-15.6f, bottom.transform.position.y, 3);
        // With no direction and the scale setting Both, the fade tweener starts transparent and
        // shrunk to nothing.
        Assert.Equal(0, fade.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(Vector3.zero, fade.transform.localScale);

        int completed = 0;
        foreach (var tweener in new[] { right, left, top, bottom, fade })
        {
            tweener.TweenIn(() => completed++);
        }
        // 0.3 seconds is long enough for all five tween-ins to call back.
        EngineHost.Run(0.3f);
        Assert.Equal(5, completed);
        Assert.Equal(Vector3.zero, right.transform.position);
        Assert.Equal(Vector3.zero, bottom.transform.position);
        Assert.Equal(1, fade.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(Vector3.one, fade.transform.localScale);

        left.TweenOut(() => completed++);
        // Snaps are given no callback, so only left's TweenOut raises completed to 6, and top's
        // SnapOut followed by SnapIn leaves it in place.
        fade.SnapOut();
        top.SnapOut();
        top.SnapIn();
        EngineHost.Run(0.3f);
        Assert.Equal(6, completed);
        Assert.Equal(-14.4f, left.transform.position.x, 3);
        Assert.Equal(Vector3.zero, top.transform.position);
        Assert.Equal(0, fade.GetComponent<CanvasGroup>().alpha);
        // A tweened-out menu no longer catches raycasts, so it cannot be clicked.
        Assert.False(left.GetComponent<CanvasGroup>().blocksRaycasts);
    }
}
