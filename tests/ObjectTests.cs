/*
 * xUnit facts for gameplay, UI and tool components. Some build their own objects inside Play.Load
 * after Play.Fresh and set private fields by name through MainScene.Set; others run inside the
 * game started by Play.Start, and the theory calls a static method directly. Time is advanced in
 * seconds with EngineHost.Run or in frames with EngineHost.Step, and Play.Key presses the keys
 * that the tester components react to. Helpers build the objective-entry prefab and blocks of a
 * given objective type, and read the amount text of every entry found in the scene.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class ObjectTests
{
    /// <summary>
    /// Builds the objective-entry prefab. The icon, its RectTransform and an amount Text are set
    /// into ObjectiveEntryUI's private fields by name, so renaming those fields breaks this helper.
    /// </summary>
    private static GameObject EntryPrefab()
    {
        return EngineHost.Prefab(() =>
        {
            var entry = MainScene.Ui("Entry", null, 200, 100).AddComponent<ObjectiveEntryUI>();
            var icon = MainScene.Ui("Icon", entry.transform, 100, 100).AddComponent<Image>();
            MainScene.Set(entry, "_icon", icon);
            MainScene.Set(entry, "_iconRectTransform", icon.transform);
            MainScene.Set(entry, "_amountText", MainScene.NewText("Amount", entry.transform));
            return entry.gameObject;
        });
    }

    private static Block BlockOf(BlockObjectiveType pType, bool pPrefab = true)
    {
        // With pPrefab false the block is an ordinary scene object rather than one made by
        // EngineHost.Prefab; either way its objective type is set through the private field.
        var block = pPrefab ? EngineHost.Prefab(() => new GameObject(pType.ToString()).AddComponent<Block>()) : new GameObject(pType.ToString()).AddComponent<Block>();
        MainScene.Set(block, "_blockObjectiveType", pType);
        return block;
    }

    private static string[] Amounts()
    {
        // Reads each entry's amount from its first Text child. FindObjectsOfType skips inactive
        // objects, so entries that are back in the pool drop out.
        return Object.FindObjectsOfType<ObjectiveEntryUI>().Select(entry => entry.GetComponentInChildren<Text>().text).ToArray();
    }

    [Fact]
    public void ObjectivesAnimatorShowsTheLevelsObjectivesFromThePoolAndReturnsThem()
    {
        Play.Fresh();
        Play.Load(() =>
        {
            var canvas = MainScene.Ui("Canvas", null, 1080, 1920).transform;
            var pool = new GameObject("Pool").AddComponent<SimpleObjectPool>();
            MainScene.Set(pool, "_prefab", EntryPrefab());
            var blocks = ScriptableObject.CreateInstance<Blocks>();
            MainScene.Set(blocks, "_blocks", new List<Block> { BlockOf(BlockObjectiveType.Red), BlockOf(BlockObjectiveType.Blue) });
            var config = ScriptableObject.CreateInstance<LevelConfigScriptableObject>();
            // Blue 6 is listed before Red 4, and the entries are expected in that order, as x6 and
            // x4.
            var objectives = new List<Objective> { new Objective { BlockObjectiveType = BlockObjectiveType.Blue, Amount = 6 }, new Objective { BlockObjectiveType = BlockObjectiveType.Red, Amount = 4 } };
            MainScene.Set(config, "_levelConfigs", new List<LevelConfig> { new LevelConfig { Objectives = objectives } });
            var animator = new GameObject("Animator").AddComponent<ObjectivesAnimator>();
            MainScene.Set(animator, "_backgroundTweener", MainScene.Tweener("Background", canvas, MenuTweener.TweenSetup.None, true));
            MainScene.Set(animator, "_pool", pool);
            MainScene.Set(animator, "_blocks", blocks);
            MainScene.Set(animator, "_objectiveParent", canvas);
            var dataUI = MainScene.NewText("Value", canvas).gameObject.AddComponent<GameDataUI>();
            MainScene.Set(dataUI, "_valueText", dataUI.GetComponent<Text>());
            var tester = new GameObject("Tester").AddComponent<ObjectivesAnimatorTester>();
            MainScene.Set(tester, "_objectiveConfig", config);
            MainScene.Set(tester, "_objectivesAnimator", animator);
            MainScene.Set(tester, "_gameDataUI", dataUI);
            MainScene.Set(tester, "_camera", new GameObject("Camera").AddComponent<Camera>());
            // Half-second duration; the 0.6 seconds run below outlasts it.
            MainScene.Set(tester, "_duration", 0.5f);
        });
        EngineHost.Run(0.6f);
        Assert.Equal("5", Play.Text("Value"));

        Play.Key(KeyCode.Space);
        EngineHost.Run(1);
        Assert.Equal(new[] { "x6", "x4" }, Amounts());
        Assert.Equal("10", Play.Text("Value"));
        EngineHost.Run(2);
        Assert.Empty(Amounts());
        // Once hidden, both entries end up as children of the pool object.
        Assert.Equal(2, MainScene.Find("Pool").transform.childCount);
        // A second Space followed at once by Hide(true) must not log any exception.
        Play.Key(KeyCode.Space);
        Play.Find<ObjectivesAnimator>().Hide(true);
        EngineHost.Run(1);
        Assert.False(Play.Logged("Exception"));
    }

    [Fact]
    public void ObjectiveEntriesComeFromThePoolFollowTheLevelAndHideAtZero()
    {
        Play.Fresh();
        Block block = null;
        SimpleObjectPool pool = null;
        Play.Load(() =>
        {
            pool = new GameObject("Pool").AddComponent<SimpleObjectPool>();
            MainScene.Set(pool, "_prefab", EntryPrefab());
            block = BlockOf(BlockObjectiveType.Red, false);
            var tester = new GameObject("Tester").AddComponent<ObjectivesTester>();
            MainScene.Set(tester, "_pool", pool);
            MainScene.Set(tester, "_objectivesContainer", MainScene.Ui("Objectives", null, 600, 100).transform);
            MainScene.Set(tester, "_background", MainScene.Ui("Background", null, 100, 100).transform);
            MainScene.Set(tester, "_block", block);
        });
        // The tester makes three entries with amounts 10 to 12, and the background is widened to
        // the 600 width of the objectives container.
        Play.Key(KeyCode.Space);
        EngineHost.Run(1);
        Assert.Equal(new[] { "x10", "x11", "x12" }, Amounts());
        Assert.Equal(600, ((RectTransform)MainScene.Find("Background").transform).sizeDelta.x, 3);
        var entry = Object.FindObjectOfType<ObjectiveEntryUI>();
        Assert.Equal(Vector3.one, entry.transform.GetChild(0).localScale);
        // Each pooled entry keeps a reference back to the pool that made it.
        Assert.Same(pool, entry.GetComponent<PooledObject>().pool);

        var level = new GameObject("Level").AddComponent<Level>();
        ObjectiveEntryUI completed = null;
        entry.OnObjectiveComplete += pEntry => completed = pEntry;
        // Set to 5 red blocks: a blue update is ignored, a red update of 2 shows x2, and a red
        // update of 0 completes the entry once its tween has run.
        entry.SetObjective(block, 5, level);
        level.OnObjectiveUpdated(BlockObjectiveType.Red, 2);
        level.OnObjectiveUpdated(BlockObjectiveType.Blue, 0);
        Assert.Equal("x2", entry.GetComponentInChildren<Text>().text);
        level.OnObjectiveUpdated(BlockObjectiveType.Red, 0);
        EngineHost.Run(0.3f);
        Assert.Same(entry, completed);
        // Completing the entry removes its handler, which leaves the level's delegate null because
        // it was the only one.
        Assert.Null(level.OnObjectiveUpdated);
    }

    [Fact]
    public void DebugTogglesLootGeneratorAndRestartTesterWork()
    {
        Play.Start();
        // The premium toggle flips both the payment model and its label.
        Play.Click("PremiumToggle");
        Assert.Equal("Remove premium", Play.Text("PremiumToggleLabel"));
        Assert.Equal(PaymentModel.Premium, Play.Data.ApplicationData.GetPaymentModel());
        Play.Click("PremiumToggle");
        Assert.Equal(PaymentModel.Free, Play.Data.ApplicationData.GetPaymentModel());
        Play.Data.GoldData.SetGoldLevel(4);
        // The first click of this toggle resets the gold level from 4 to 1; the second unlocks 14
        // items.
        Play.Click("UnlockAllItemsToggle");
        Assert.Equal(1, Play.Data.GoldData.GetGoldLevel());
        Play.Click("UnlockAllItemsToggle");
        Assert.Equal(14, Play.Data.AssetsData.GetUnlockedItems().Count);
        // Leaves Helmet 1 as the only unlocked item.
        Play.Click("UnlockItemsToggle");
        Assert.Equal(new[] { "Helmet 1" }, Play.Data.AssetsData.GetUnlockedItems().Select(item => item.name));
        Assert.Equal("Unlock random Items", Play.Text("UnlockItemsToggleLabel"));

        var loop = Play.Find<GameLoopManager>();
        var generator = new GameObject("Generator").AddComponent<LootTestGenerator>();
        // The generator reuses the running game's loot config and item lists, read from private
        // fields.
        MainScene.Set(generator, "_lootConf", Play.Field<GoldbarLootConfig>(Play.Find<GameOverState>(), "_goldbarLootConfig"));
        MainScene.Set(generator, "_allItems", Play.Field<AllCustomizationItems>(loop, "_allItems"));
        // One frame lets the new generator run before Space is pressed.
        EngineHost.Step();
        Play.Key(KeyCode.Space);
        // Space generates three loot boxes without unlocking anything, and the generator then
        // reports gold level 2.
        Assert.Equal(3, Play.Data.AssetsData.GetCurrentLootBoxes().Count);
        Assert.Single(Play.Data.AssetsData.GetUnlockedItems());
        Assert.Equal(2, generator.CurrentGoldLevel);
        Assert.False(Play.Logged("Error"));

        var tester = new GameObject("RestartTester").AddComponent<RestartTester>();
        MainScene.Set(tester, "_restartManager", Play.Find<RestartManager>());
        MainScene.Set(tester, "_levelToRestart", 5);
        MainScene.Set(tester, "_userMaxLevel", 7);
        // Restarting level 5 with a best of 7 is expected to show the NotNow button.
        EngineHost.Step();
        Play.Key(KeyCode.Space);
        Assert.True(Play.Visible("NotNow"));
    }

    [Fact]
    public void GameDataIsPersistedAndDeletedUnlockKeysRelockTheItems()
    {
        Play.Start();
        var items = Play.Field<AllCustomizationItems>(Play.Find<GameLoopManager>(), "_allItems");
        var data = Play.Data;
        // Music and sound effects are on for a new player.
        Assert.True(data.ApplicationData.GetMusic() && data.ApplicationData.GetSfx());
        data.AssetsData.UnlockEyes(2);
        data.AssetsData.UnlockMouth(47);
        data.AssetsData.SetCurrentLootBoxes(new List<CharacterCustomizationItem> { items.Noses.Entries[1] });

        // A new GameData reads the same store, so the unlocks and the loot box come back, the loot
        // as the very same item instance.
        var again = new GameData(items).AssetsData;
        Assert.Equal(new[] { "Eyes 2", "Mouth 47" }, again.GetUnlockedItems().Select(item => item.name));
        Assert.Same(items.Noses.Entries[1], again.GetCurrentLootBoxes()[0]);
        // Unlocks live under per-category keys, so deleting eyes_id relocks only the eyes.
        PlayerPrefsElite.DeleteKey("eyes_id");
        Assert.Equal(new[] { "Mouth 47" }, again.GetUnlockedItems().Select(item => item.name));
        again.ClearData();
        Assert.Empty(again.GetUnlockedItems());
        Assert.Empty(again.GetCurrentLootBoxes());
    }

    [Fact]
    public void GoldbarLootGivesDistinctLockedItemsWithTheLastLevelsValuesBeyondTheList()
    {
        Play.Start();
        var config = Play.Field<GoldbarLootConfig>(Play.Find<GameOverState>(), "_goldbarLootConfig");
        var all = Play.Field<AllCustomizationItems>(Play.Find<GameLoopManager>(), "_allItems");
        // Levels 1 and 9 cost 100 and 200, and with nothing unlocked level 9 gives 4 items.
        Assert.Equal(100, config.GetPrice(1));
        Assert.Equal(200, config.GetPrice(9));
        Assert.Equal(4, config.GetRandomItems(9, new List<CharacterCustomizationItem>()).Count);

        // Everything but the helmet attachments counts as unlocked, so the attachments are the
        // only locked items.
        var unlocked = all.Helmets.Entries.Concat(all.Eyes.Entries).Concat(all.Mouths.Entries).Concat(all.Noses.Entries).ToList();
        // Level 1 has enough items when one helmet is also locked, but not when only the
        // attachments are.
        Assert.True(config.HasEnoughItems(1, unlocked.Skip(1).ToList()));
        Assert.False(config.HasEnoughItems(1, unlocked));
        var loot = config.GetRandomItems(2, unlocked);
        // At level 2 the loot is exactly the attachments; sorting both sides by Id makes the order
        // irrelevant.
        Assert.Equal(all.HelmetAttachments.Entries.OrderBy(item => item.Id), loot.OrderBy(item => item.Id));
    }

    /// <summary>
    /// Worked cases: an empty goldbar takes the full price of 100 from a bank of 150, a bank of 40
    /// gives only 40, and a goldbar already at 120, past the price, takes nothing.
    /// </summary>
    [Theory]
    [InlineData(100, 150, 0, 100)]
    [InlineData(100, 40, 0, 40)]
    [InlineData(100, 150, 120, 0)]
    public void GoldbarWithdrawsWhatFillsTheBarToThePriceWithinTheBank(int pPrice, int pBank, int pGoldbar, int pExpected)
    {
        Assert.Equal(pExpected, GoldbarPanel.GetWithdrawAmount(pPrice, pBank, pGoldbar));
    }

    [Fact]
    public void PunchTypewriterTimelineVideoBackgroundAndAnimationEffectsRun()
    {
        Play.Fresh();
        int ran = 0;
        Play.Load(() =>
        {
            var view = new GameObject("View").AddComponent<PremiumItemEntersView>();
            view.transform.SetParent(new GameObject("Page").transform);
            var image = new GameObject("Image");
            image.AddComponent<Image>();
            image.transform.SetParent(view.transform);
            image.transform.localPosition = new Vector3(1, 2, 0);
            new GameObject("Label").AddComponent<Text>().transform.SetParent(view.transform);
            new GameObject("Writer").AddComponent<UITextTypeWriter>();
            var runner = new GameObject("Runner").AddComponent<TimelineScriptRunner>();
            runner.ToRunOnEnable = new UnityEvent();
            runner.ToRunOnEnable.AddListener(() => ran++);
            new GameObject("AdProvider").AddComponent<AdProvider>();
            new GameObject("VideoAdBackground").AddComponent<VideoAdBackground>();
            var pukk = new GameObject("Pukk").AddComponent<PukkCustomization>();
            MainScene.Set(pukk, "_animator", pukk.gameObject.AddComponent<Animator>());
        });
        var punched = MainScene.Find("Image").transform;
        // Selecting the view punches the image away from (1, 2, 0) and enables the label.
        Play.Find<PremiumItemEntersView>().SelectedView();
        EngineHost.Run(0.2f);
        Assert.NotEqual(new Vector3(1, 2, 0), punched.localPosition);
        Assert.True(MainScene.Find("Label").GetComponent<Text>().enabled);
        // After the punch ends, the image is back at its start position and at unit scale.
        EngineHost.Run(1.2f);
        Assert.Equal(new Vector3(1, 2, 0), punched.localPosition);
        Assert.Equal(Vector3.one, punched.localScale);

        bool typed = false;
        // The first character appears at once; the rest are typed within half a second, and then
        // the callback runs.
        Play.Find<UITextTypeWriter>().TypeText("abc", () => typed = true);
        Assert.Equal("a", Play.Text("Writer"));
        EngineHost.Run(0.5f);
        Assert.True(typed);
        Assert.Equal("abc", Play.Text("Writer"));

        AdProvider.instance.ShowVideoScreen();
        // Two frames after the video screen is shown, the VideoAdBackground object is gone.
        EngineHost.Step(2);
        Assert.Null(Play.Find<VideoAdBackground>());
        // Disabling the runner must not invoke ToRunOnEnable, so the count stays at the single run
        // from when the runner was first enabled.
        MainScene.Find("Runner").SetActive(false);
        MainScene.Find("Page").transform.GetChild(0).gameObject.SetActive(true);
        // The scale-up animation is detected through the logged Animator trigger RandomSet.
        Play.Find<PukkCustomization>().ShowScaleUpAnimation();
        Assert.True(Play.Logged("trigger RandomSet"));
        Assert.Equal(1, ran);
    }

    [Fact]
    public void RotatorReflectionCameraAndCameraShakeFollowTheFrames()
    {
        Play.Fresh();
        Play.Load(() =>
        {
            var rotator = new GameObject("Rotator").AddComponent<Rotator>();
            MainScene.Set(rotator, "_axis", Vector3.up);
            MainScene.Set(rotator, "_speed", 90f);
            rotator.Rotate = true;
            rotator.StartWithRandomRotation = false;
            var follow = new GameObject("MainCamera").AddComponent<Camera>();
            follow.transform.position = new Vector3(0, 5, 0);
            follow.transform.LookAt(new Vector3(0, 0, 10));
            var reflection = new GameObject("ReflectionCamera").AddComponent<ReflectionCamera>();
            MainScene.Set(reflection, "_followCamera", follow);
            MainScene.Set(reflection, "_thisCamera", reflection.gameObject.AddComponent<Camera>());
            var vcam = new GameObject("VCam");
            vcam.AddComponent<CinemachineVirtualCamera>();
            vcam.AddComponent<CinemachineBasicMultiChannelPerlin>();
            vcam.AddComponent<VCamShake>();
        });
        EngineHost.Run(1);

        // The rotation is 90 degrees a second about the up axis, compared through the forward
        // vector at Time.time seconds.
        Assert.Equal(Quaternion.AngleAxis(90 * Time.time, Vector3.up) * Vector3.forward, Play.Find<Rotator>().transform.rotation * Vector3.forward);
        var mirror = Play.Find<ReflectionCamera>();
        // The mirror is the follow camera reflected in the y = 0 plane: (0, 5, 0) becomes (0, -5,
        // 0), and the forward (0, -5, 10) toward (0, 0, 10) becomes (0, 5, 10).
        Assert.Equal(new Vector3(0, -5, 0), mirror.transform.position);
        Assert.Equal(new Vector3(0, 5, 10).normalized, mirror.transform.rotation * Vector3.forward);
        // A negative [1, 1] entry flips the projection vertically; culling is not left inverted,
        // and the shader global _reflectionCam is 1.
        Assert.True(mirror.GetComponent<Camera>().projectionMatrix[1, 1] < 0);
        Assert.False(GL.invertCulling);
        Assert.Equal(1, Shader.GetGlobalInt("_reflectionCam"));

        var noise = Play.Find<CinemachineBasicMultiChannelPerlin>();
        // A 0.2 shake sets the noise amplitude to 0.5 on the next frame and brings it back to 0
        // within half a second.
        Play.Find<VCamShake>().Shake(0.2f);
        EngineHost.Step();
        Assert.Equal(0.5f, noise.m_AmplitudeGain);
        EngineHost.Run(0.5f);
        Assert.Equal(0, noise.m_AmplitudeGain);
    }

    [Fact]
    public void GateAndGoldBlockTestersDriveTheGateAndTheBlockPool()
    {
        Play.Fresh();
        Play.Load(() =>
        {
            var gate = new GameObject("Gate").AddComponent<GateBlock>();
            MainScene.Set(gate, "_levelText", MainScene.NewText("GateLevel", gate.transform));
            new GameObject("GateTester").AddComponent<GateTester>().Gate = gate;
            var pool = new GameObject("BlockPool").AddComponent<BlockPool>();
            MainScene.Set(pool, "_blockPrefabs", new List<Block> { EngineHost.Prefab(() => new GameObject("i").AddComponent<Block>()) });
            MainScene.Set(new GameObject("GoldBlockTester").AddComponent<GoldBlockTester>(), "_pool", pool);
        });
        // The gold block tester spawns ten blocks; the ninth one found sits at (2, 0, 2), and the
        // first has value 1.
        var blocks = Object.FindObjectsOfType<Block>();
        Assert.Equal(10, blocks.Length);
        Assert.Equal(new Vector3(2, 0, 2), blocks[8].transform.localPosition);
        Assert.Equal(1, blocks[0].Value);
        // With the gate deactivated, two Space presses and half a second still leave its level
        // text at 1.
        MainScene.Find("Gate").SetActive(false);
        Play.Key(KeyCode.Space);
        Play.Key(KeyCode.Space);
        EngineHost.Run(0.5f);
        Assert.Equal("1", Play.Text("GateLevel"));

        // DownArrow returns every block to the pool, and UpArrow brings back the same ten
        // instances rather than new ones.
        Play.Key(KeyCode.DownArrow);
        Assert.Empty(Object.FindObjectsOfType<Block>());
        Play.Key(KeyCode.UpArrow);
        Assert.Equal(10, Object.FindObjectsOfType<Block>().Intersect(blocks).Count());
    }
}
