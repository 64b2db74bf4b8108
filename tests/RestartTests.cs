using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RestartTests
{
    private bool _completed;

    // The main scene of a player with that many levels completed and that payment model.
    private RestartManager Restarter(PaymentModel pModel, int pMaxLevel)
    {
        Play.Start(() => PlayerPrefsElite.SetInt("max_level", pMaxLevel));
        Play.Data.ApplicationData.SetPaymentModel(pModel);
        var manager = Play.Find<RestartManager>();
        manager.OnRestartCalculationComplete += () => _completed = true;
        return manager;
    }

    private static AdsConfig Ads(RestartManager pManager)
    {
        return Play.Field<AdsConfig>(pManager, "_adsConfig");
    }

    [Fact]
    public void RestartPastTheFreeLevelsOpensTheInsaleAndNotNowCapsTheLevels()
    {
        Play.Start(() => PlayerPrefsElite.SetInt("max_level", 5));
        Play.Click("Start");
        Play.Click("Restart");
        Assert.True(Play.Visible("NotNow"));
        Assert.False(Play.Visible("Restart"));

        Play.Click("NotNow");
        Assert.False(Play.Visible("NotNow"));
        Assert.Equal(MainScene.MaxFreeLevel, Play.Data.LevelData.GetMaxCompletedLevel());
        Assert.Equal("3", Play.Text("LevelsTotal"));
        Assert.True(Play.Visible("Restart"));
    }

    [Theory]
    [InlineData(PaymentModel.Premium, 9, 9)]
    [InlineData(PaymentModel.Free, 2, 9)]
    [InlineData(PaymentModel.Ads, 9, 3)]
    public void RestartContinuesForPremiumWithinTheFreeLevelsAndForAdsUpToMaxFreeLevel(PaymentModel pModel, int pMaxLevel, int pRequested)
    {
        var manager = Restarter(pModel, pMaxLevel);
        manager.RequestRestart(pRequested);

        Assert.True(_completed);
        Assert.Equal(pMaxLevel, Play.Data.LevelData.GetMaxCompletedLevel());
    }

    [Fact]
    public void FreeLevelOneRestartShowsTheInsaleByItsProbabilityElseCapsTheLevels()
    {
        var manager = Restarter(PaymentModel.Free, 5);
        Ads(manager).FreeInsaleProbability = 0;
        manager.RequestRestart(1);
        Assert.True(_completed);
        Assert.Equal(3, Play.Data.LevelData.GetMaxCompletedLevel());

        _completed = false;
        Play.Data.LevelData.SetMaxLevel(5);
        Ads(manager).FreeInsaleProbability = 1;
        manager.RequestRestart(1);
        Assert.False(_completed);
        Assert.True(Play.Visible("EnableAds"));
    }

    [Fact]
    public void EnableAdsSwitchesToAdsAndPlaysALongVideo()
    {
        var manager = Restarter(PaymentModel.Free, 5);
        manager.RequestRestart(5);
        Play.Click("EnableAds");
        Assert.Equal(PaymentModel.Ads, Play.Data.ApplicationData.GetPaymentModel());
        Assert.True(Play.Logged("Played rewarded video ad"));
        Assert.True(_completed);
        Assert.Equal(5, Play.Data.LevelData.GetMaxCompletedLevel());
        Assert.Equal(1, Play.Data.ApplicationData.GetNumberOfSeenAds());
    }

    [Fact]
    public void PremiumInfoOpensThePopupAndItsDeclinedPurchaseCapsTheLevels()
    {
        var manager = Restarter(PaymentModel.Free, 5);
        manager.RequestRestart(5);
        Play.Click("PremiumInfo");
        Assert.Equal(-1080, MainScene.Find("Pages").transform.localPosition.x);
        Play.Click("Buy");
        Assert.True(_completed);
        Assert.False(Play.Visible("Buy"));
        Assert.Equal(3, Play.Data.LevelData.GetMaxCompletedLevel());
    }

    [Fact]
    public void AdsOfflineShowTheNoConnectionAdWhoseOkOpensPremium()
    {
        var manager = Restarter(PaymentModel.Ads, 9);
        EngineHost.InternetReachability = NetworkReachability.NotReachable;
        manager.RequestRestart(9);
        EngineHost.Step();
        Assert.NotNull(MainScene.Find("NoConnectionAd(Clone)"));
        Play.Click("AdOk");
        Assert.Null(MainScene.Find("NoConnectionAd(Clone)"));
        Assert.True(Play.Visible("Buy"));
        Play.Click("PremiumNotNow");
        Assert.True(_completed);
    }

    [Fact]
    public void AdsPlayAVideoFirstThenAnInHouseAdAndAFailedVideoFallsBackToAnInHouseAd()
    {
        var manager = Restarter(PaymentModel.Ads, 9);
        manager.RequestRestart(9);
        EngineHost.Step();
        Assert.True(Play.Logged("Played rewarded video ad"));
        Assert.True(_completed);

        _completed = false;
        manager.RequestRestart(9);
        EngineHost.Step();
        var ad = Play.Find<MidavikAd>();
        Assert.NotNull(ad);
        Play.Click("AdClose");
        Assert.True(_completed);

        // A third restart goes by weight: with only the short video weighted, the short video fails offline.
        Ads(manager).LongAdWeight = 0;
        Ads(manager).ShortAdWeight = 100;
        Ads(manager).MidavikAdWeight = 0;
        Random.InitState(1);
        manager.RequestRestart(9);
        EngineHost.InternetReachability = NetworkReachability.NotReachable;
        EngineHost.Step(2);
        Assert.True(Play.Logged("No connection: video ad failed"));
        Assert.NotNull(Play.Find<MidavikAd>());
        Assert.Equal(4, Play.Data.ApplicationData.GetNumberOfSeenAds());
    }

    [Fact]
    public void AdsConfigLeavesOutTheListedAds()
    {
        var ads = Ads(Restarter(PaymentModel.Ads, 9));
        var excluded = new List<MidavikAdCloseType> { MidavikAdCloseType.Close, MidavikAdCloseType.OpenPushNotifications, MidavikAdCloseType.RateApp };
        for (int i = 0; i < 20; i++)
        {
            Assert.Equal(MidavikAdCloseType.OpenPremium, ads.GetRandomMidavikAdInstance(excluded).OkButtonAction);
        }
    }

    [Fact]
    public void InHouseAdsCloseActEscapeShowTheirBannerTextAndStoreLink()
    {
        var configs = Play.Field<List<MidavikAdConfig>>(Ads(Restarter(PaymentModel.Ads, 9)), "_midavikAds");
        var closes = new List<MidavikAdCloseType>();
        var premiumAd = Object.Instantiate(configs[0].MidavikAdPrefab);
        premiumAd.OnClose += closes.Add;
        EngineHost.Step();
        Assert.True(Play.Logged("Banner ad shown"));
        Play.Click("AdOk");
        Assert.True(Play.Logged("Banner ad hidden"));

        var dropped = Object.Instantiate(configs[1].MidavikAdPrefab);
        dropped.OnClose += closes.Add;
        EngineHost.Step();
        Object.Destroy(dropped.gameObject);
        Object.Instantiate(configs[1].MidavikAdPrefab).OnClose += closes.Add;
        EngineHost.Step();
        Play.Key(KeyCode.Escape);
        Assert.Equal(new[] { MidavikAdCloseType.OpenPremium, MidavikAdCloseType.Close }, closes);
        Assert.Null(Play.Find<MidavikAd>());

        Object.Instantiate(configs[3].MidavikAdPrefab);
        EngineHost.Step();
        Assert.Contains(Play.Text("AdText"), System.IO.File.ReadAllText("Localization.csv"));
        Assert.DoesNotContain("ad.feelgood", Play.Text("AdText"));
        Play.Click("AdClose");

        Object.Instantiate(configs[4].MidavikAdPrefab);
        EngineHost.Step();
        Play.Click("OpenLink");
        Assert.True(Play.Logged("Unsupported platform"));
        EngineHost.Platform = RuntimePlatform.Android;
        Play.Click("OpenLink");
        Assert.True(Play.Logged("OpenURL: https://playstore.example/"));
    }
}
