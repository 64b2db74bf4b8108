using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests
{
    private static T Service<T>(string pField)
    {
        return Play.Field<T>(Play.Find<GameLoopManager>(), pField);
    }

    [Fact]
    public void PushPromptStoresTheTokenCompletesAndIsAskedOnce()
    {
        Play.Start();
        var push = Service<PukkPushNotifications>("_push");
        int completed = 0;
        push.OnComplete += () => completed++;
        push.ShowIOSPrompt();
        Assert.Equal(0, completed);
        EngineHost.Step();

        var token = PlayerPrefsElite.GetString("push_token");
        Assert.Equal(1, completed);
        Assert.NotEmpty(token);
        Assert.True(Play.Logged("push_notification_updated, token: " + token));
        push.ShowIOSPrompt();
        Assert.Equal(2, completed);
        Assert.True(Play.Logged("Already been prompted"));
    }

    [Fact]
    public void PushPromptCompletesOnResumeAndAndroidReportsTheTokenAtStart()
    {
        Play.Start(() => EngineHost.Platform = RuntimePlatform.Android);
        Assert.NotEmpty(PlayerPrefsElite.GetString("push_token"));
        PlayerPrefsElite.DeleteKey("push_token");
        var push = Service<PukkPushNotifications>("_push");
        bool completed = false;
        push.OnComplete += () => completed = true;
        push.ShowIOSPrompt();
        EngineHost.SetPaused(true);
        EngineHost.SetPaused(false);
        Assert.True(completed);
    }

    [Fact]
    public void RatingShowsTheDialogMarksItRatedAndCompletesOnResume()
    {
        Play.Start(() => EngineHost.Platform = RuntimePlatform.Android);
        var rate = Service<PukkRateManager>("_rateManager");
        bool completed = false;
        rate.OnComplete += () => completed = true;
        Assert.False(rate.HasRated());
        rate.ShowRateDialogue();

        Assert.True(rate.HasRated());
        Assert.True(Play.Logged("YOUR_PLAY_STORE_BUNDLE_ID") && Play.Logged("Analytics event: rated"));
        Assert.False(completed);
        EngineHost.Step();
        Assert.True(completed);
    }

    [Fact]
    public void PremiumPopupOpensAtItsPageBuyIsDeclinedAndNotNowAndEscapeCloseIt()
    {
        Play.Start();
        var popup = Play.Find<PremiumPopUpUI>();
        int closed = 0;
        popup.OnClosed += () => closed++;
        popup.Show(PremiumPopUpUI.PremiumType.Levels);
        Assert.Equal(-3 * 1080, MainScene.Find("Pages").transform.localPosition.x);
        Play.Click("Buy");
        Assert.True(Play.Logged("PaymentDeclined"));
        Assert.False(Play.Visible("Buy"));
        Assert.Equal(PaymentModel.Free, Play.Data.ApplicationData.GetPaymentModel());

        popup.Show();
        Play.Click("PremiumNotNow");
        popup.Show();
        Play.Key(KeyCode.Escape);
        Assert.False(Play.Visible("Buy"));
        Assert.Equal(3, closed);
    }

    [Fact]
    public void APurchaseFromTheStoreAwardsPremiumAndAnUnknownProductFails()
    {
        Play.Start();
        var iap = Service<PukkIAP>("_iap");
        var results = new List<PurchaseResult>();
        iap.OnPurchaseComplete += (pResult, pMessage) => results.Add(pResult);
        iap.ProcessPurchase(new PurchaseEventArgs(new Product("other", ProductType.NonConsumable)));
        Assert.Equal(PaymentModel.Free, Play.Data.ApplicationData.GetPaymentModel());
        iap.ProcessPurchase(new PurchaseEventArgs(new Product("premium", ProductType.NonConsumable)));

        Assert.Equal(new[] { PurchaseResult.Failed, PurchaseResult.Purchased }, results);
        Assert.Equal(PaymentModel.Premium, Play.Data.ApplicationData.GetPaymentModel());
        var unlocked = Play.Data.AssetsData.GetUnlockedItems().ConvertAll(item => item.name);
        Assert.Equal(new[] { "Helmet 67", "Mouth 47" }, unlocked);
    }

    [Fact]
    public void RestoreFromSettingsIsRestoredOnAppleAndUnsupportedElsewhere()
    {
        Play.Start();
        CanvasUIManager.Instance.ShowUI("SettingsUI");
        EngineHost.Step();
        Play.Click("RestorePurchases");
        Assert.True(Play.Logged("Restore complete with state Failed"));
        EngineHost.Platform = RuntimePlatform.IPhonePlayer;
        Play.Click("RestorePurchases");
        Assert.True(Play.Logged("Restore complete with state None. Message False"));
        Assert.False(Play.Visible("UIBlocker(Clone)"));
    }

    [Fact]
    public void SettingsSaveAndApplyTheSoundTogglesAndOpenTheLanguagePanel()
    {
        Play.Start();
        var tester = new GameObject("SettingsTester").AddComponent<SettingsTester>();
        tester._settingsUI = Play.Find<SettingsUI>();
        bool closed = false;
        tester._settingsUI.OnClosed += () => closed = true;
        EngineHost.Run(0.2f);
        Play.Click("Music");
        Play.Click("Sfx");
        Assert.False(Play.Data.ApplicationData.GetMusic() || Play.Data.ApplicationData.GetSfx());
        Assert.True(MasterAudio.PlaylistsMuted && MasterAudio.IsBusMuted("SFX"));
        Play.Click("Music");
        Assert.False(MasterAudio.PlaylistsMuted);

        Play.Click("Language");
        Assert.False(Play.Visible("SettingsContent"));
        Play.Click("LanguageBack");
        Assert.True(Play.Visible("SettingsContent"));
        Assert.False(Play.Visible("LanguageBack"));
        Play.Key(KeyCode.Escape);
        EngineHost.Run(0.5f);
        Assert.True(closed);
        Assert.False(Play.Visible("Music"));
    }

    [Fact]
    public void IAPDebugScreenShowsTheStatusBuysSetsFreeAndCloses()
    {
        Play.Start();
        Play.Click("Logo");
        Play.Click("Logo");
        Assert.Contains("Service initialized True", Play.Text("IAPStatus"));
        Play.Click("IAPBuy");
        Assert.Contains("Latest purchase state: Failed", Play.Text("IAPStatus"));
        Play.Click("PremiumToggle");
        Assert.Contains("Payment model: Premium", Play.Text("IAPStatus"));
        Play.Click("IAPFree");
        Assert.Contains("Payment model: Free", Play.Text("IAPStatus"));
        Play.Click("IAPClose");
        Assert.False(Play.Visible("IAPTestCamera"));
    }

    [Fact]
    public void TutorialAndServerMessagePopupsRaiseTheirEventsAndHide()
    {
        Play.Start();
        var raised = new List<string>();
        var tutorial = Play.Find<TutorialPopupUI>();
        tutorial.OnUnderstandButtonClicked += () => raised.Add("understood");
        tutorial.OnEndTutPopState += () => raised.Add("tutorial ended");
        tutorial.Show();
        Play.Click("Understand");
        EngineHost.Run(0.5f);
        var message = Play.Find<ServerMessageUI>();
        message.OnCloseButtonClicked += () => raised.Add("message closed");
        message.OnActionButtonClicked += () => raised.Add("accepted");
        message.Show();
        Play.Click("ServerMessageClose");
        EngineHost.Run(0.5f);
        message.Show();
        Play.Click("Accept");
        Play.Key(KeyCode.Escape);
        EngineHost.Run(0.5f);
        Assert.False(Play.Visible("Understand") || Play.Visible("Accept"));

        Play.Load(() =>
        {
            var intro = MainScene.Ui("IntroTutorialUI", MainScene.Find("Canvas").transform, 1080, 1920).AddComponent<IntroTutorialUI>();
            MainScene.Set(intro, "_container", MainScene.Ui("Container", intro.transform, 1080, 1920).transform);
            MainScene.Set(intro, "_animatedHandButton", MainScene.Ui("Hand", intro.transform, 100, 100).AddComponent<BetterButton>());
            intro.OnAnimatedHandClicked += () => raised.Add("hand");
        });
        Play.Find<IntroTutorialUI>().Show();
        Play.Find<BetterButton>().OnPointerDown(null);
        Assert.Equal(new[] { "understood", "tutorial ended", "message closed", "accepted", "hand" }, raised);
    }
}
