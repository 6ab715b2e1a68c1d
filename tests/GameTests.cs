/*
 * Tests that start the game with no engine running, drive it through Program's command strings and
 * Engine frames, and check static game fields, scene objects found by name and values saved to
 * PlayerPrefs. Launch seeds a fresh PlayerPrefs file with encrypted values, resets the statics a
 * start reads and calls Program.Start. Run then sends menu, shop and play commands, and Spawned
 * steps frames while recording each new clone. The game's statics and the engine's scene are
 * shared by all tests, so parallel runs are turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start does, on a PlayerPrefs file of its own, and drives it
/// with the start's commands and the engine's frames.
/// </summary>
public class GameTests
{
    /// <summary>
    /// One SecurityCode serves both ways: Launch encrypts seeded values with it and Saved decrypts
    /// what the game wrote.
    /// </summary>
    static readonly SecurityCode code = new SecurityCode();

    /// <summary>A first launch: fresh PlayerPrefs holding the given saved keys and values.</summary>
    static void Launch(params string[] saved)
    {
        // GetTempFileName makes a new empty file on each call, so a test starts with none of
        // another test's saves; it is set before any SetString so the seeds land in that file.
        PlayerPrefs.path = Path.GetTempFileName();
        // Arguments come in key, value pairs, as in Launch("zjb", "500"); an odd count reaches
        // past the array's end and throws.
        for (int i = 0; i < saved.Length; i += 2) PlayerPrefs.SetString(saved[i], code.Encrypt(saved[i + 1]));
        // These statics outlive a launch, so they are put back to shop closed, map 1 and auto-aim
        // off before the game starts again.
        MenuControl.isInitial = false;
        MenuControl.isShop = false;
        MapSelect.mapID = 1;
        MapSelect.isAutoAim = false;
        Program.Start();
    }

    static void Run(params string[] commands)
    {
        // Commands run one after another in the given order, each finishing before the next.
        foreach (string command in commands) Program.Execute(command);
    }

    static string Output(Action action)
    {
        StringWriter writer = new StringWriter();
        TextWriter console = Console.Out;
        // Swapping Console.Out captures what the stubs print, such as adControl and OpenURL; the
        // finally puts the old writer back even when the action throws.
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(console); }
        return writer.ToString();
    }

    static T Script<T>() where T : MonoBehaviour
    {
        // First throws when no such script is live; Has is the check that does not throw.
        return Engine.Behaviours().OfType<T>().First();
    }

    static bool Has<T>() where T : MonoBehaviour
    {
        return Engine.Behaviours().OfType<T>().Any();
    }

    static Transform At(string name)
    {
        // Find sees only active objects, so an inactive or missing name ends in a
        // NullReferenceException here.
        return GameObject.Find(name).transform;
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<SpriteText>().Text;
    }

    static UIStateToggleBtn Toggle(string name)
    {
        return GameObject.Find(name).GetComponent<UIStateToggleBtn>();
    }

    static string Saved(string key)
    {
        return code.Decrypt(PlayerPrefs.GetString(key));
    }

    /// <summary>Adventure rank of map 1 (level1) with every rank open.</summary>
    static PlayerCollision Adventure(string rank)
    {
        Launch("cjyi", "1000000000");
        Run("ClickCircle", "TapMap1", rank);
        return Script<PlayerCollision>();
    }

    /// <summary>Runs frames, holding the given values before each, and lists the new clones whose
    /// name starts with prefix as they appear, with where and when.</summary>
    static List<(GameObject obj, Vector3 at, float time)> Spawned(int frames, string prefix, Action hold = null)
    {
        List<(GameObject obj, Vector3 at, float time)> seen = new List<(GameObject, Vector3, float)>();
        // The snapshot of objects already in the scene doubles as the seen set: HashSet.Add
        // returns false for a known object, so each clone is listed once, in the frame it first
        // shows up.
        HashSet<GameObject> before = new HashSet<GameObject>(Engine.scene);
        for (int i = 0; i < frames; i++)
        {
            // The hold runs before each frame, so pinned values such as a score are back in place
            // when the scripts read them, whatever the last frame changed them to.
            if (hold != null) hold();
            Engine.Frame();
            foreach (GameObject g in Engine.scene)
                if (g.name.StartsWith(prefix) && g.name.EndsWith("(Clone)") && before.Add(g))
                    seen.Add((g, g.transform.position, Time.timeSinceLevelLoad));
        }
        return seen;
    }

    static GameObject FirstEnemy()
    {
        // Single throws unless exactly one enemy clone appears in the next frame, so each test
        // using this also checks that a rank's first frame spawns one enemy.
        return Spawned(1, "enemy").Single().obj;
    }

    // Saved progress
    [Fact]
    public void SavedProgressComesBackAndAbsentKeysGiveDefaults()
    {
        // Each value seeded under its key comes back decrypted into the matching MenuControl
        // field.
        Launch("zjb", "2500", "hlzd", "7", "sms", "5", "cjs", "3", "cjyi", "1555555210");
        Assert.Equal(2500, MenuControl.playerTotalGold);
        Assert.Equal(7, MenuControl.currentBRNum);
        Assert.Equal(5, MenuControl.MaxLifeNum);
        Assert.Equal(3, MenuControl.currentMaxLevel);
        Assert.Equal(1555555210, MenuControl.rankLevel1);

        // With no saved keys the game falls back to 100 gold, 3 lives, no bullet rows and a
        // default rank value.
        Launch();
        Assert.Equal(100, MenuControl.playerTotalGold);
        Assert.Equal(3, MenuControl.MaxLifeNum);
        Assert.Equal(0, MenuControl.currentBRNum);
        Assert.Equal(1555555550, MenuControl.rankLevel1);
    }

    // Menu buttons
    [Fact]
    public void MenuButtonsSetTheModeMoveThePanelsAndClearTheSave()
    {
        Launch("zjb", "500");
        Run("ShowTu1", "ShowTu2");
        // ShowTu1 and ShowTu2 lift their panels to different heights; BackTu returns both to y 10.
        Assert.Equal(1.65f, At("tu1").position.y);
        Assert.Equal(1.8f, At("tu2").position.y);
        Run("BackTu");
        Assert.Equal(10f, At("tu1").position.y);
        Assert.Equal(10f, At("tu2").position.y);
        string said = Output(() => Run("More", "Share"));
        // More and Share leave no state to check, only the output of the OpenURL and adControl
        // stubs.
        Assert.Contains("OpenURL: market://search", said);
        Assert.Contains("adControl: share", said);
        Run("DeleteData");
        Assert.Equal("", PlayerPrefs.GetString("zjb"));

        Run("ClickSurvival");
        Assert.False(MenuControl.isAdventure);
        Assert.True(Has<MapSelect>());
        Run("BackMenu", "ClickShop");
        Assert.True(MenuControl.isShop);
        // The shop panel sits at x 0 while shown and at x 100 once left; the last check shows
        // ShopOut put it away before the adventure choice.
        Assert.Equal(0f, At("shopTr").position.x);
        Run("ShopOut", "BackMenu", "ClickCircle");
        Assert.True(MenuControl.isAdventure);
        Assert.Equal(100f, At("shopTr").position.x);
    }

    // Monster head
    [Fact]
    public void MonsterHeadDriftsUpRightAndGrows()
    {
        Launch();
        Transform head = At("MonsterHead");
        Vector3 start = head.position;
        // Over 60 frames the head moves up and right, its x change twice its y change, and grows
        // from the default scale 1 to 1.06.
        Run("frames 60");
        Vector3 moved = head.position - start;
        Assert.True(moved.y > 0);
        Assert.Equal(2 * moved.y, moved.x, 3);
        Assert.Equal(1.06f, head.localScale.x, 3);
    }

    // Map choice
    [Fact]
    public void MapChoiceShowsThatMapsRanksAndScores()
    {
        Launch("cjs", "2", "cjer", "1555555100", "zher", "7", "zger", "340");
        Run("ClickCircle", "TapMap2");
        // Tapping map 2 brings its rank row to y 0 and moves map 1's row to y 30, with the labels
        // at x 12 and 14 marking which map is chosen.
        Assert.Equal(0f, At("ranksTr2").position.y);
        Assert.Equal(30f, At("ranksTr1").position.y);
        Assert.Equal(12f, At("mapLable2").position.x);
        Assert.Equal(14f, At("mapLable1").position.x);
        // Each rank button's state and text come from the seeded rank value; a " " text is a blank
        // label.
        Assert.Equal("0", Toggle("ranksTr2[1]").StateName);
        Assert.Equal("1", Toggle("ranksTr2[2]").StateName);
        Assert.Equal("3", Toggle("ranksTr2[2]").Text);
        Assert.Equal("5", Toggle("ranksTr2[3]").StateName);
        Assert.Equal(" ", Toggle("ranksTr2[3]").Text);
        Assert.Equal("Final Wave:7", Text("finalWave"));
        Assert.Equal("Highest Score:340", Text("highestScore"));
        Assert.Equal("map2", Toggle("backGP").StateName);
        // Tapping backGP leaves it on the chosen map's state instead of toggling it.
        Run("tap backGP");
        Assert.Equal("map2", Toggle("backGP").StateName);
    }

    [Fact]
    public void LockedRanksAndMapsDoNotStart()
    {
        Launch("cjyi", "1555555500");
        // A locked rank does not start, so the map choice script is still live.
        Run("ClickCircle", "TapMap1", "TapRank3");
        Assert.True(Has<MapSelect>());
        Assert.Equal("5", Toggle("ranksTr1[2]").StateName);
        Run("TapMap3");
        // Written as Find != null because Find gives null for an object that is absent or
        // inactive.
        Assert.False(GameObject.Find("startButton") != null);
        Assert.True(GameObject.Find("suoButton") != null);
        Assert.Equal(" ", Text("finalWave"));
        Run("TapRank1");
        Assert.True(Has<MapSelect>());

        // A saved max level of 3, the field this key fills in the first test, opens map 3; with no
        // saved wave it shows 0.
        Launch("cjs", "3");
        Run("ClickCircle", "TapMap3");
        Assert.True(GameObject.Find("startButton") != null);
        Assert.Equal("Final Wave:0", Text("finalWave"));
    }

    // Rank start
    [Fact]
    public void RankStartLoadsTheLevelAndBackMenuReturns()
    {
        Launch("cjyi", "1555555000");
        Run("ClickCircle", "TapMap1", "TapRank3");
        // Starting a rank records it in MapSelect.currentRank and loads a level run by
        // enemyPawner, with 100 basic gold for this rank.
        Assert.Equal(3, MapSelect.currentRank);
        Assert.True(Has<enemyPawner>());
        Assert.Equal(100, Script<EZGUIControler>().thisBasicGold);

        Launch();
        // TapMapNew then StartSurvival loads the survival level run by enemyPawner0.
        Run("ClickSurvival", "TapMapNew", "StartSurvival");
        Assert.True(Has<enemyPawner0>());

        Launch();
        Run("ClickCircle", "BackMenu");
        Assert.True(Has<MenuControl>());
    }

    // Auto-aim
    [Fact]
    public void AutoAimToggleSwitchesAutoAim()
    {
        Launch();
        Run("ClickCircle");
        // Auto-aim starts off because Launch reset it; each tap flips the static flag.
        Assert.Equal("off", Toggle("autoAim").StateName);
        Run("tap autoAim");
        Assert.True(MapSelect.isAutoAim);
        Run("tap autoAim");
        Assert.False(MapSelect.isAutoAim);
    }

    // Shop
    [Fact]
    public void BuyingARowPaysAddsSavesAndSelectsItsBullet()
    {
        Launch("zjb", "1500");
        // Row 2 costs 1000 of the 1500 gold and takes the rows from none to 3; the purchase is
        // saved and its bullet selected.
        Run("ClickShop", "select 2", "ShowDialog");
        Assert.Equal(0f, At("dialogTr").position.x);
        Run("YesBUY");
        Assert.Equal(500, MenuControl.playerTotalGold);
        Assert.Equal(3, MenuControl.currentBRNum);
        Assert.Equal("$500", Text("totalGoldTx"));
        Assert.Equal("x3", Text("BRNumTx"));
        Assert.Equal("500", Saved("zjb"));
        Assert.Equal("3", Saved("hlzd"));
        Assert.Equal(1, MenuControl.currentBBID);
        Assert.True(GameObject.Find("BRNumIcon").GetComponent<UIRadioBtn>().Value);
        // YesBUY closes the dialog back to x 100; NoBUY closes it without buying.
        Assert.Equal(100f, At("dialogTr").position.x);
        Run("ShowDialog", "NoBUY");
        Assert.Equal(100f, At("dialogTr").position.x);

        // With the suit owned and 8 lives, the shop shows owned and full markers and a blank life
        // price.
        Launch("sdtz", "1", "sms", "8");
        Run("ClickShop");
        Assert.True(GameObject.Find("suitOwned") != null);
        Assert.True(GameObject.Find("lifeFull") != null);
        Assert.Equal(" ", Text("bloodPrice"));
    }

    [Fact]
    public void LifePriceClimbsAndTooLittleGoldOpensTheNoMoneyDialog()
    {
        Launch("zjb", "8500");
        // Lives cost 2000 at 3 lives (8500 to 6500), 6000 at 4 (6500 to 500) and 10000 at 5.
        Run("ClickShop", "select 0", "ShowDialog", "YesBUY");
        Assert.Equal(4, MenuControl.MaxLifeNum);
        Assert.Equal(6500, MenuControl.playerTotalGold);
        Assert.Equal("4", Saved("sms"));
        Assert.Equal("6000", Text("bloodPrice"));
        // Heart icons are named by index; only the first is present after one buy.
        Assert.True(GameObject.Find("heartIcon[0]") != null);
        Assert.True(GameObject.Find("heartIcon[1]") == null);
        Run("ShowDialog", "YesBUY");
        Assert.Equal(5, MenuControl.MaxLifeNum);
        Assert.Equal(500, MenuControl.playerTotalGold);
        Assert.Equal("10000", Text("bloodPrice"));

        // With 500 gold the 10000 life fails: lives and gold stay, and the no-money dialog comes
        // forward to z 0.
        Run("ShowDialog", "YesBUY");
        Assert.Equal(5, MenuControl.MaxLifeNum);
        Assert.Equal(500, MenuControl.playerTotalGold);
        Assert.Equal(0f, At("dialogNoMoneyTr").position.z);
        // NoBUYMoney sends it back to z 2 and closes the buy dialog as well.
        Run("NoBUYMoney");
        Assert.Equal(2f, At("dialogNoMoneyTr").position.z);
        Assert.Equal(100f, At("dialogTr").position.x);
    }

    // Bullet choice and suit
    [Fact]
    public void BulletAndSuitChoicesAreSavedOnLeavingTheShop()
    {
        Launch("hlzd", "3", "sdtz", "1");
        // With rows owned, tapping the row icon selects bullet 1; the owned suit starts on, and a
        // tap sets suitFlag to -1.
        Run("ClickShop", "tap BRNumIcon");
        Assert.Equal(1, MenuControl.currentBBID);
        Assert.Equal("on", Toggle("suitIcon").StateName);
        Run("tap suitIcon");
        Assert.Equal(-1, MenuControl.suitFlag);
        Run("ShopOut");
        // Both choices reach PlayerPrefs only when the shop is left.
        Assert.Equal("1", Saved("jbzd"));
        Assert.Equal("-1", Saved("sdtz"));
        Assert.False(MenuControl.isShop);
        Assert.Equal(100f, At("shopTr").position.x);
    }

    // Rate dialog
    [Fact]
    public void RateDialogShowsOnTheSixthVisitAndPaysOnce()
    {
        Launch();
        // The first five shop visits keep the rate dialog hidden; the sixth shows it.
        for (int i = 0; i < 5; i++)
        {
            Run("ClickShop");
            Assert.Equal(100f, At("dialogRateGameTr").position.x);
            Run("ShopOut", "BackMenu");
        }
        Run("ClickShop");
        Assert.Equal(0f, At("dialogRateGameTr").position.x);
        // YesRateGame opens the store page, pays 1000 once (100 to 1100), saves the gold and hides
        // the dialog.
        Assert.Contains("OpenURL: market://details", Output(() => Run("YesRateGame")));
        Assert.Equal(1100, MenuControl.playerTotalGold);
        Assert.Equal("1100", Saved("zjb"));
        Assert.Equal(100f, At("dialogRateGameTr").position.x);
        // A second YesRateGame and a later visit pay nothing more.
        Run("YesRateGame", "ShopOut", "BackMenu", "ClickShop");
        Assert.Equal(1100, MenuControl.playerTotalGold);
        Assert.Equal(100f, At("dialogRateGameTr").position.x);

        Launch("pfz", "5");
        // LaterRate closes the dialog without paying, leaving the default 100 gold.
        Run("ClickShop", "LaterRate");
        Assert.Equal(100f, At("dialogRateGameTr").position.x);
        Assert.Equal(100, MenuControl.playerTotalGold);
    }

    // Billing callback
    [Fact]
    public void PaymentCallbackPaysOnlyForAPaidMessageAndOnlyWhenCalled()
    {
        Launch("zjb", "300");
        // The command of the same name pays nothing; of the direct calls only "1 paid" adds 1000,
        // while "0 cancelled" adds nothing.
        Run("ClickShop", "paymentCallback");
        Assert.Equal(300, MenuControl.playerTotalGold);
        MapSelect shop = Script<MapSelect>();
        shop.paymentCallback("0 cancelled");
        Assert.Equal(300, MenuControl.playerTotalGold);
        shop.paymentCallback("1 paid");
        Assert.Equal(1300, MenuControl.playerTotalGold);
        Assert.Equal("1300", Saved("zjb"));
        // The shown total groups thousands with a comma.
        Assert.Equal("$1,300", Text("totalGoldTx"));
    }

    // Adventure spawning
    [Fact]
    public void AdventureSpawnsTheRanksMixAtTheSpawnPoints()
    {
        PlayerCollision player = Adventure("TapRank1");
        List<(GameObject obj, Vector3 at, float time)> spawned = null;
        // Spawned runs inside Output so the pawner's printed settings can be checked afterwards.
        string said = Output(() => spawned = Spawned(600, "enemy"));
        Vector3[] points = Enumerable.Range(0, 5).Select(i => At("pawnPoint" + i).position).ToArray();
        // Rank 1 spawns only kinds 0 and 3, each at one of the five pawn points, and totalScore
        // ends at least equal to the spawn count.
        Assert.InRange(spawned.Count, 3, 6);
        Assert.All(spawned, s => Assert.Contains(s.obj.name, new[] { "enemy0(Clone)", "enemy3(Clone)" }));
        Assert.All(spawned, s => Assert.Contains(s.at, points));
        Assert.True(player.totalScore >= spawned.Count);
        Assert.Contains("pawnRate      3", said);
    }

    [Fact]
    public void AdventureBandsSetIntervalsPauseForTheFinalWaveAndMarkTheTarget()
    {
        PlayerCollision player = Adventure("TapRank9");
        EZGUIControler gui = Script<EZGUIControler>();
        TowerLauncher towers = Script<TowerLauncher>();
        // Each hold pins totalScore to choose a band and resets currentBlueNumber before every
        // frame; at score 0 spawns come 1.0 s apart, at 60 they come 0.6 s apart, and no tower
        // appears.
        var first = Spawned(300, "enemy", () => { player.totalScore = 0; player.currentBlueNumber = 0; });
        Assert.Equal(1.0f, first[2].time - first[1].time, 2);
        var second = Spawned(300, "enemy", () => { player.totalScore = 60; player.currentBlueNumber = 0; });
        Assert.Equal(0.6f, second[3].time - second[2].time, 2);
        Assert.False(GameObject.Find("tower1") != null);

        // A score of 141 starts the final wave.
        player.totalScore = 141;
        var final = Spawned(60 * 10, "enemy", () => player.currentBlueNumber = 0);
        // The next spawn would have been due one 0.6 s interval after the last one seen, taken as
        // the moment the final wave began; its first enemy comes at least 7 s later.
        float entered = second.Last().time + 0.6f;
        Assert.True(final[0].time >= entered + 7);
        Assert.True(player.totalScore >= 211);
        // The final wave raises the tower, sets its power to 100 and marks the final wave active
        // in the GUI.
        Assert.True(GameObject.Find("tower1") != null);
        Assert.Equal(100, towers.towerPower);
        Assert.True(gui.isFinalActive);

        // score and totalScore are set together; 45 does not reach the target mark and 302 does.
        player.score = 45;
        player.totalScore = 45;
        Run("frames 1");
        Assert.False(player.isToTarget);
        player.score = 302;
        player.totalScore = 302;
        Run("frames 1");
        Assert.True(player.isToTarget);

        // On rank 1 a score of 30 brings no tower within 300 frames.
        player = Adventure("TapRank1");
        player.totalScore = 30;
        Run("frames 300");
        Assert.False(GameObject.Find("tower1") != null);
    }

    [Fact]
    public void SpawnsNeverRepeatAPointOrAKindAndKeepRedsForTheLastBand()
    {
        PlayerCollision player = Adventure("TapRank9");
        // Over 2400 frames at score 0, consecutive spawns never share a point, kinds other than 0
        // never repeat back to back, and kind 8 never appears.
        var spawned = Spawned(60 * 40, "enemy", () => { player.totalScore = 0; player.currentBlueNumber = 0; });
        Assert.True(spawned.Count > 30);
        for (int i = 1; i < spawned.Count; i++)
        {
            Assert.NotEqual(spawned[i - 1].at, spawned[i].at);
            if (spawned[i].obj.name != "enemy0(Clone)") Assert.NotEqual(spawned[i - 1].obj.name, spawned[i].obj.name);
        }
        Assert.DoesNotContain(spawned, s => s.obj.name == "enemy8(Clone)");
    }

    [Fact]
    public void RedEnemiesAreCappedInAdventure()
    {
        PlayerCollision player = Adventure("TapRank9");
        // At a held score of 150, 5400 frames give exactly three kind 8 enemies on map 1's rank 9;
        // on the new map at score 250 the count is five.
        var spawned = Spawned(60 * 90, "enemy", () => { player.totalScore = 150; player.currentBlueNumber = 0; });
        Assert.Equal(3, spawned.Count(s => s.obj.name == "enemy8(Clone)"));

        Launch("cjxi", "1000000000");
        Run("ClickCircle", "TapMapNew", "TapRank9");
        player = Script<PlayerCollision>();
        spawned = Spawned(60 * 90, "enemy", () => { player.totalScore = 250; player.currentBlueNumber = 0; });
        Assert.Equal(5, spawned.Count(s => s.obj.name == "enemy8(Clone)"));
    }

    // Survival spawning
    [Fact]
    public void SurvivalAnnouncesTheFirstWave()
    {
        Launch();
        // The first frame of survival sets wave 1 without starting it: nothing spawns for 240
        // frames, and 200 frames later the wave is active and enemies follow.
        Run("ClickSurvival", "StartSurvival");
        EZGUIControler gui = Script<EZGUIControler>();
        Run("frames 1");
        Assert.Equal(1, gui.thisWave);
        Assert.False(gui.isWaveActive);
        Assert.Empty(Spawned(60 * 4, "enemy"));
        Run("frames 200");
        Assert.True(gui.isWaveActive);
        Assert.NotEmpty(Spawned(120, "enemy"));
    }

    [Fact]
    public void SurvivalWavesFollowTheScoreThresholdsWithEveryThirdHuge()
    {
        Launch();
        Run("ClickSurvival", "StartSurvival");
        PlayerCollision player = Script<PlayerCollision>();
        EZGUIControler gui = Script<EZGUIControler>();
        // A score one below each threshold keeps the wave; reaching it moves on, and of these
        // waves only the third is huge.
        int[] thresholds = { 15, 55, 120 };
        for (int wave = 0; wave < thresholds.Length; wave++)
        {
            Spawned(60 * 8, "enemy", () => { player.totalScore = thresholds[wave] - 1; player.currentBlueNumber = 0; });
            Assert.Equal(wave + 1, gui.thisWave);
            Assert.Equal(wave == 2, gui.isHugeActive);
            Spawned(60 * 2, "enemy", () => { player.totalScore = thresholds[wave]; player.currentBlueNumber = 0; });
            Assert.Equal(wave + 2, gui.thisWave);
        }
    }

    /// <summary>
    /// A score of 100000 passes every threshold at once, so waves advance as fast as the game
    /// allows; a tower wave is noted when towerPower reads 75, and power is reset to 0 so the next
    /// one shows.
    /// </summary>
    static List<int> TowerWaves(PlayerCollision player)
    {
        EZGUIControler gui = Script<EZGUIControler>();
        TowerLauncher towers = Script<TowerLauncher>();
        List<int> waves = new List<int>();
        while (gui.thisWave < 16)
        {
            Spawned(1, "enemy", () => { player.totalScore = 100000; player.currentBlueNumber = 0; });
            if (towers.towerPower != 75) continue;
            waves.Add(gui.thisWave);
            towers.towerPower = 0;
        }
        return waves;
    }

    [Fact]
    public void SurvivalMixLoopsBackToStepSevenWithTheTowers()
    {
        Launch();
        Run("ClickSurvival", "StartSurvival");
        // Towers come on waves 7, 10, 13 and 16 on the first map, every third wave from 7; the new
        // map gives 9 and 15.
        Assert.Equal(new[] { 7, 10, 13, 16 }, TowerWaves(Script<PlayerCollision>()));

        Launch();
        Run("ClickSurvival", "TapMapNew", "StartSurvival");
        Assert.Equal(new[] { 9, 15 }, TowerWaves(Script<PlayerCollision>()));
    }

    // Yellow enemy
    [Fact]
    public void YellowEnemyRunsRushesExplodesAndScores()
    {
        PlayerCollision player = Adventure("TapRank1");
        GameObject enemy = FirstEnemy();
        // The animation sits on a child object, found through GetComponentInChildren.
        Animation animation = enemy.GetComponentInChildren(typeof(Animation)) as Animation;
        float start = enemy.transform.position.magnitude;
        // The enemy closes in on the origin while running; placed 2 units away it switches to rush
        // and, 100 frames on, explodes for 5 points and one of the 3 lives.
        Run("frames 30");
        Assert.True(enemy.transform.position.magnitude < start);
        Assert.Equal("run", animation.playing);
        enemy.transform.position = new Vector3(2, 0, 0);
        Run("frames 1");
        Assert.Equal("rush", animation.playing);
        Run("frames 100");
        Assert.Equal("bomb", animation.playing);
        Assert.Equal(5, player.score);
        Assert.Equal(2, player.playerLife);
        Run("frames 70");
        // Object's bool conversion is false once the enemy has been destroyed, 70 frames after the
        // blast.
        Assert.False(enemy);
    }

    [Fact]
    public void FuseStaysArmedAndAnExplosionHarmsOneTarget()
    {
        PlayerCollision player = Adventure("TapRank1");
        GameObject enemy = FirstEnemy();
        Animation animation = enemy.GetComponentInChildren(typeof(Animation)) as Animation;
        // Once 2 units away the fuse is lit; moving it to 9 units still ends in the blast and the
        // score, but the player keeps all 3 lives.
        enemy.transform.position = new Vector3(0, 0, -2);
        Run("frames 1");
        enemy.transform.position = new Vector3(0, 0, -9);
        Run("frames 95");
        Assert.Equal("bomb", animation.playing);
        Assert.Equal(5, player.score);
        Assert.Equal(3, player.playerLife);

        player = Adventure("TapRank1");
        // Of two enemies, the later one is put 2 units out to blow and the first 3.5 units out;
        // the player loses a life while the first keeps enemyLife 1, so the blast harms one
        // target.
        var two = Spawned(200, "enemy");
        two[1].obj.transform.position = new Vector3(0, 0, -2);
        two[0].obj.transform.position = new Vector3(0, 0, -3.5f);
        Run("frames 30");
        Assert.Equal(2, player.playerLife);
        Assert.Equal(1, two[0].obj.GetComponent<enemyControllerYellow>().enemyLife);
    }

    [Fact]
    public void EnemyLeavingTheSquareIsRemovedAndScored()
    {
        PlayerCollision player = Adventure("TapRank1");
        GameObject enemy = FirstEnemy();
        // At x 12.5 the enemy is outside the square, removed in the next frame and scored 5.
        enemy.transform.position = new Vector3(12.5f, 0, 0);
        Run("frames 1");
        Assert.False(enemy);
        Assert.Equal(5, player.score);
    }

    [Fact]
    public void OffScreenEnemyKeepsAnIconOnTheScreenEdge()
    {
        Adventure("TapRank1");
        GameObject enemy = FirstEnemy();
        Run("frames 1");
        // Last picks this enemy's icon over any earlier headIcon clones.
        GameObject icon = Engine.scene.Last(g => g.name == "headIcon(Clone)");
        Camera gui = GameObject.FindWithTag("GUICamera").GetComponent<Camera>();
        // At x 11 the icon is shown near the right edge of the 800 by 480 GUI screen, at mid
        // height 240; back at x -4 it is hidden.
        enemy.transform.position = new Vector3(11, 0, 0);
        Run("frames 2");
        Vector3 onScreen = gui.WorldToScreenPoint(icon.transform.position);
        Assert.True(icon.GetComponent<MeshRenderer>().enabled);
        Assert.InRange(onScreen.x, 760, 790);
        Assert.Equal(240, onScreen.y, 1);
        enemy.transform.position = new Vector3(-4, 0, 0);
        Run("frames 2");
        Assert.False(icon.GetComponent<MeshRenderer>().enabled);
    }

    // Gun
    [Fact]
    public void GunFiresTheShopsBulletWhileFiring()
    {
        // Bullet choice 2 makes the gun fire fireBullet shells and lights the muzzle flash.
        Launch("cjyi", "1000000000", "jbzd", "2");
        Run("ClickCircle", "TapMap1", "TapRank1", "StartFire");
        Assert.True(GameObject.Find("L_muzzleFlash").GetComponent<MeshRenderer>().enabled);
        var shots = Spawned(60, "");
        // The first shot left in StartFire's own frame; four more follow within the second.
        Assert.Equal(4, shots.Count(s => s.obj.name == "fireBullet(Clone)"));
        Assert.DoesNotContain(shots, s => s.obj.name == "yellowBullet(Clone)");
        Run("StopFire");
        // StopFire turns off the flash, and no more shells follow.
        Assert.False(GameObject.Find("R_muzzleFlash").GetComponent<MeshRenderer>().enabled);
        Assert.Empty(Spawned(60, "fireBullet"));
    }

    [Fact]
    public void GunKeepsItsRateAndStaysSilentWithBulletsOff()
    {
        Adventure("TapRank1");
        // With bullets off, firing shows no flash and spawns no shells; once on, shells keep at
        // least 0.2 s apart, allowing for float error, which gives 9 or 10 in 120 frames.
        Run("turnOffBullet", "StartFire");
        Assert.False(GameObject.Find("L_muzzleFlash").GetComponent<MeshRenderer>().enabled);
        Assert.Empty(Spawned(60, "yellowBullet"));
        Run("turnOnBullet");
        var shots = Spawned(120, "yellowBullet");
        for (int i = 1; i < shots.Count; i++) Assert.True(shots[i].time - shots[i - 1].time >= 0.2f - 1e-4f);
        Assert.InRange(shots.Count, 9, 10);
    }

    // Shell
    [Fact]
    public void ShellFliesForwardAndExplodesAtTheEndOfItsLife()
    {
        Adventure("TapRank1");
        // StartFire on the launcher fires one yellow shell in the next frame without the Run
        // command.
        Script<MissileLauncher>().StartFire();
        var shot = Spawned(1, "yellowBullet").Single();
        var explosions = Spawned(20, "explosion");
        // The shell is gone when its explosion comes 0.24 to 0.27 s later, more than 6 units
        // further along z.
        Assert.False(shot.obj);
        Assert.InRange(explosions[0].time - shot.time, 0.24f, 0.27f);
        Assert.True(explosions[0].at.z > shot.at.z + 6);
    }

    [Fact]
    public void ShellExplodesOnAHitAndKillsTheEnemy()
    {
        PlayerCollision player = Adventure("TapRank1");
        GameObject enemy = FirstEnemy();
        // An enemy 4 units ahead is hit: a hit particle appears, the explosion lands between z 3
        // and 4, and the kill scores 5.
        enemy.transform.position = new Vector3(0, 0, 4);
        Run("StartFire");
        var explosions = Spawned(30, "explosion");
        Assert.Contains(Engine.scene, g => g.name == "yellowHitParticle(Clone)");
        Assert.InRange(explosions[0].at.z, 3, 4);
        Assert.Equal(5, player.score);
    }

    [Fact]
    public void EscapeWaitsItsDelaysInTheMenuAndTheMap()
    {
        Launch();
        // Escape right after start is ignored; after 45 frames it first closes the open panel, an
        // immediate second press is ignored, and after 50 more frames it quits.
        Run("key Escape");
        Assert.False(Engine.quit);
        Run("frames 45", "ShowTu1", "key Escape");
        Assert.Equal(10f, At("tu1").position.y);
        Assert.False(Engine.quit);
        Run("key Escape");
        Assert.False(Engine.quit);
        Run("frames 50", "key Escape");
        Assert.True(Engine.quit);

        Launch("hlzd", "3");
        // In the shop Escape leaves it and saves the bullet choice; a second press keeps the map
        // choice until 30 frames have passed, then returns to the menu.
        Run("ClickShop", "tap BRNumIcon", "key Escape");
        Assert.False(MenuControl.isShop);
        Assert.Equal("1", Saved("jbzd"));
        Run("key Escape");
        Assert.True(Has<MapSelect>());
        Run("frames 30", "key Escape");
        Assert.True(Has<MenuControl>());
    }
}
