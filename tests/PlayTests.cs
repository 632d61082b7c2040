/*
 * These tests play machines as a player would. ToLobby and Enter move between screens, and Click
 * and Press send OnClick and OnPress messages before stepping frames. Force rewrites each reel's
 * weightBase so that the weighted draw lands on one chosen stop. Machine builds a SlotMachine
 * directly from a gate's section config, so the result rules can be checked without the UI. The
 * player's state comes from PlayerInfoManager and the section from DataManager. Each GameRun.Start
 * creates a new data folder for them to load from.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data;
using LuaFramework;
using LuaFramework.Manager;
using Slots;
using UnityEngine;
using Xunit;

/// <summary>Playing a machine as the host does: the lobby's cells, the machine's buttons, and the slot engine on forced stops.</summary>
public class PlayTests
{
    internal const string Ui = "GUI/Camera/UI_Section/";

    internal static PlayerInfo Player
    {
        get { return PlayerInfoManager.Instance.PlayerInfo; }
    }

    internal static void ToLobby()
    {
        GameRun.Start(GameRun.NewData());
        Assert.True(GameRun.RunToLobby(), string.Join("\n", GameRun.Log));
        Assert.True(Engine.RunUntil(Loaded, 30f));
    }

    static bool Loaded()
    {
        // The loading screen is closed once no UIUpdate object is left.
        return Object.FindObjectsOfType<UIUpdate>().Length == 0;
    }

    internal static void Click(string path)
    {
        GameObject.Find(path).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        // Only one frame runs, so anything needing more time must be run after the call.
        Engine.Step();
    }

    internal static void Press(string path, float seconds)
    {
        GameObject go = GameObject.Find(path);
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        // How long the button is held matters. A 0.1 s press is a tap, while the 1.5 s hold in the
        // auto-spin test starts auto spin.
        Engine.Run(seconds);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        Engine.Step();
    }

    internal static void Enter(int gate)
    {
        Click("GUI/Camera/UI_Center/machines/view/table/UI_Center_Cell_" + gate + "(Clone)/machine");
        Assert.True(Engine.RunUntil(() => GameObject.Find(Ui + "bottom/spin") != null && Loaded(), 30f), string.Join("\n", GameRun.Log));
    }

    internal static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>Every reel of the machine stops on the given index.</summary>
    internal static void Force(params int[] stops)
    {
        List<Wheel> wheels = DataManager.Instance.GetSection().wheels.wheelList;
        for (int i = 0; i < stops.Length; i++)
        {
            // The chosen index gets weight 1 and every other index 0, so the draw always picks it.
            // For example, Force(1, 3, 5) stops the reels at 1, 3 and 5. Reels beyond the given
            // stops keep their weights.
            wheels[i].weightBase = wheels[i].symbolList.Select((s, k) => k == stops[i] ? 1 : 0).ToList();
        }
    }

    internal static void Spin()
    {
        Press(Ui + "bottom/spin", 0.1f);
        Engine.Run(5f);
    }

    [Fact]
    public void SpinTakesTheBetPaysTheMatchingLineAndSavesOrOpensTheStore()
    {
        ToLobby();
        Enter(1);
        Assert.Equal("15,000", Label(Ui + "top/coins"));
        Assert.Equal("1", Label(Ui + "top/level"));
        Assert.Equal("0.0%", Label(Ui + "top/exp/percent"));
        Assert.Equal(3, Object.FindObjectsOfType<WheelEntry>().Length);

        Force(0, 0, 0);
        Press(Ui + "bottom/spin", 0.1f);
        // The bet of 100 is taken on the press: 15,000 - 100 = 14,900. The win of 200 arrives once
        // the reels stop, giving 15,100.
        Assert.Equal(14900, Player.Gold);
        Assert.False(WheelMgr().IsOver);
        Engine.Run(5f);
        Assert.True(WheelMgr().IsOver);
        Assert.Equal(15100, Player.Gold);
        // Each spin adds its bet as experience. 100 out of the 500 needed for level 2 reads as
        // 20.0%.
        Assert.Equal(100, Player.Exp);
        Assert.Equal("20.0%", Label(Ui + "top/exp/percent"));
        Assert.EndsWith("[ff0000]200[-]", Label(Ui + "bottom/score/win"));
        Assert.Equal("15,100", Label(Ui + "top/coins"));
        Assert.NotNull(GameObject.Find(Ui + "Center/Three/payline/line3/lineColor"));
        Assert.Null(GameObject.Find(Ui + "Center/Three/payline/line1/lineColor"));
        Assert.Contains("\"_gold\":15100", File.ReadAllText(Util.PlayerDataPath));

        // The player is left with 50, which is below the bet of 100. The spin takes nothing, adds
        // no experience, and opens the coin shop instead.
        Player.UseGold(Player.Gold - 50);
        Press(Ui + "bottom/spin", 0.1f);
        Engine.Run(3f);
        Assert.Equal(50, Player.Gold);
        Assert.Equal(100, Player.Exp);
        Assert.NotNull(GameObject.Find("GUI/Camera/UI_Coinsshop"));
    }

    internal static WheelManager WheelMgr()
    {
        return AppFacade.Instance.GetManager<WheelManager>(ManagerName.Wheel);
    }

    [Fact]
    public void BetsStepWithinTheLevelsMaxBetAndHoldWhileTheReelsRoll()
    {
        ToLobby();
        Enter(1);
        var bets = new List<string>();
        foreach (string button in new[] { "add", "add", "add", "sub", "sub", "max" })
        {
            Click(Ui + "bottom/" + button);
            bets.Add(Player._gateInfo.GetCurBet().ToString());
        }
        // At level 1 the steps wrap in both directions. Add goes 100 to 200 to 500, and then back
        // to 100. Sub from 100 goes to 500, then 200. Max gives the level's top bet, 500.
        Assert.Equal(new[] { "200", "500", "100", "500", "200", "500" }, bets);
        Assert.EndsWith("[ffffff]500[-]", Label(Ui + "bottom/score/bet"));

        // The added experience raises the maximum to 2000. Sub and add pressed while the reels
        // roll must leave the bet there.
        Player.AddExp(2500);
        Click(Ui + "bottom/max");
        Assert.Equal(2000, Player._gateInfo.GetCurBet());
        Press(Ui + "bottom/spin", 0.1f);
        Click(Ui + "bottom/sub");
        Click(Ui + "bottom/add");
        Assert.Equal(2000, Player._gateInfo.GetCurBet());
        Engine.Run(5f);

        Player._gateInfo.CurBetIndex = 6;
        // Setting the index saves it. Entering the machine again brings the saved index of 6 down
        // to 4.
        Assert.Contains("\"mCurBetIndex\":6", File.ReadAllText(Util.PlayerDataPath));
        Click(Ui + "top/back");
        Assert.True(Engine.RunUntil(() => GameObject.Find("GUI/Camera/UI_Center") != null && Loaded(), 30f));
        Enter(1);
        Assert.Equal(4, Player._gateInfo.CurBetIndex);
    }

    [Fact]
    public void HoldingSpinStartsAutoSpinAndATapStopsIt()
    {
        ToLobby();
        Player.AddExp(37500);
        Enter(1);
        Force(1, 3, 5);
        // Spins are counted from the gold spent at 100 each, which holds only because the forced
        // board pays nothing.
        System.Func<long> spins = () => (15000 - Player.Gold) / 100;

        Press(Ui + "bottom/spin", 1.5f);
        Assert.Equal(1, spins());
        Engine.Run(12f);
        long auto = spins();
        // A 1.5 s hold gives one spin at once and at least 4 automatic spins over 12 s. After a
        // tap and 8 s, the count must not move in the next 10 s.
        Assert.True(auto >= 4, "auto spins: " + auto);
        Press(Ui + "bottom/spin", 0.1f);
        Engine.Run(8f);
        long stopped = spins();
        Engine.Run(10f);
        Assert.Equal(stopped, spins());
    }

    [Fact]
    public void BigWinFromEightyPaysAndLevelUpAtTheLevelsExpShowsItsReward()
    {
        ToLobby();
        Enter(1);
        Player.AddExp(400);
        // The changed pay turns the forced win into 800, which opens the big-win window. The win
        // is held back from gold (still 14,900) until the mask is clicked.
        DataManager.Instance.GetSection().paytables[4].payList[0] = 400;
        Force(0, 0, 0);
        Spin();
        Assert.NotNull(GameObject.Find("GUI/Camera/UI_BigWin"));
        Assert.Equal("800", Label("GUI/Camera/UI_BigWin/content/bigwin_lightbox/number"));
        Assert.Equal(14900, Player.Gold);
        Click("GUI/Camera/UI_BigWin/content/bigwin_lightbox/share_btn");
        Assert.Contains("share", NativeBridge.Requests);
        Click("GUI/Camera/UI_BigWin/mask");
        Engine.Run(1f);
        Assert.Null(GameObject.Find("GUI/Camera/UI_BigWin"));
        // Closing the window pays the 800. The experience of 400 + 100 = 500 reaches level 2,
        // which adds its reward of 2000.
        Assert.Equal(14900 + 800 + 2000, Player.Gold);
        Assert.Equal(2, Player.Level);
        Assert.Equal("2", Label(Ui + "top/UILevelUpPop(Clone)/level"));
        Assert.Equal("2,000", Label(Ui + "top/UILevelUpPop(Clone)/coins"));

        // Experience after the level-up plus 1899 plus the spin's 100 comes to 1999, one short of
        // the next level. A win of 790 at bet 100 opens no big-win window, and gold becomes 17,700
        // - 100 + 790.
        Player.AddExp(1899);
        DataManager.Instance.GetSection().paytables[4].payList[0] = 395;
        Spin();
        Assert.Null(GameObject.Find("GUI/Camera/UI_BigWin"));
        Assert.Equal(17700 - 100 + 790, Player.Gold);
        Assert.Equal(2, Player.Level);
        Assert.Equal(1999, Player.Exp);
    }

    [Fact]
    public void EveryMachineTypeEntersSpinsAndLeavesToAWorkingLobby()
    {
        ToLobby();
        Player.AddExp(37500);
        var types = new HashSet<string>();
        foreach (Gate gate in DataManager.Instance.GateArray)
        {
            // Gates whose section resources are not present are skipped.
            if (!ResourceManager.Instance.IsSectionResExist(gate.res.assetBundle)) continue;
            Enter(gate.idx);
            Assert.Null(GameObject.Find("GUI/Camera/UI_Center"));
            Section section = DataManager.Instance.GetSection();
            types.Add(section.slotType);
            Assert.Equal(section.wheels.wheelList.Count, Object.FindObjectsOfType<WheelEntry>().Length);
            long exp = Player.Exp;
            // A board that starts no feature (free spins, bonus, locks): those have their own tests.
            Force(Enumerable.Range(0, section.wheelNum).Select(i => 1 + 2 * (i % 3)).ToArray());
            Spin();
            // Any big-win window is closed, up to five times, before leaving the machine.
            for (int i = 0; i < 5 && GameObject.Find("GUI/Camera/UI_BigWin") != null; i++)
            {
                Click("GUI/Camera/UI_BigWin/mask");
                Engine.Run(1.5f);
            }
            Assert.Equal(exp + 100, Player.Exp);
            Click(Ui + "top/back");
            Assert.True(Engine.RunUntil(() => GameObject.Find("GUI/Camera/UI_Center") != null && Loaded(), 30f), gate.name);
            Assert.Null(GameObject.Find("GUI/Camera/UI_Section"));
            Assert.Equal(Util.ConvertToFormatWithOut(Player.Gold.ToString()), Label("GUI/Camera/UI_Center/coins"));
        }
        // The machines that could be entered cover 13 distinct slot types.
        Assert.Equal(13, types.Count);
    }

    [Fact]
    public void ReelItemsLeaveFlashBlurAndTheSlowComboRollAsEachRoundAsks()
    {
        ToLobby();
        Enter(1);
        // A symbol's look follows each state asked of it, by ShowState or by a reel message.
        WheelItem item = Object.FindObjectsOfType<WheelItem>().First(w => w.GetID() != 0);
        // The material comes from the first symbol with an ID other than 0. A later Bright must
        // clear the flash that was asked for first.
        Material look = item.GetComponent<MeshRenderer>().material;
        item.ShowState(WheelItem.ImgType.Flash);
        item.ShowState(WheelItem.ImgType.Bright);
        Assert.Equal(0f, look.GetFloat("_openflash"));
        item.ShowState(WheelItem.ImgType.Normal);
        foreach (WheelEntry reel in Object.FindObjectsOfType<WheelEntry>())
        {
            // A blur message goes to every reel. The Normal state asked for after it must clear
            // the blur value.
            AppFacade.Instance.SendMessageCommand("wheel_item_blur", reel.ID);
        }
        item.ShowState(WheelItem.ImgType.Normal);
        Assert.Equal(0f, look.GetFloat("_openmh"));

        // The highest combo level slows the third reel over a full turn in every round.
        DataManager.Instance.GetSection().combos[0].comboLevel = ComboLevel.Height;
        // The combo level is set to its highest, and the board of 6, 6, 0 puts two sevens on a
        // line. In both rounds, the third reel takes over 3 s to stop, and the two times fall
        // within 0.2 s of each other.
        Force(6, 6, 0);
        WheelEntry third = Object.FindObjectsOfType<WheelEntry>().Single(w => w.ID == 2);
        var seconds = new List<float>();
        for (int i = 0; i < 2; i++)
        {
            Press(Ui + "bottom/spin", 0.1f);
            float start = Time.time;
            Assert.True(Engine.RunUntil(() => third.IsRoundOver, 30f));
            seconds.Add(Time.time - start);
            Engine.Run(5f);
        }
        Assert.True(seconds[0] > 3f);
        Assert.Equal(seconds[0], seconds[1], 0.2f);
    }

    internal static SlotMachine Machine(int gate, System.Action<Section> change = null)
    {
        // The gate's section JSON is parsed into a new Section object, so the edits made by change
        // apply only to this machine.
        Section section = JsonUtility.FromJson<Section>(ResourceManager.Instance.LoadSectionConfig("pkg_scene_" + gate, "section_" + gate));
        if (change != null) change(section);
        return SlotMachineFactory.Create(section);
    }

    [Fact]
    public void EngineRulesOnForcedStops()
    {
        ToLobby();
        // Line pays: payList over the lines, a wild stands in, a line of wilds pays only as wilds.
        VisibleRecord r = Machine(2).GetResult(new List<int> { 0, 0, 0 }).currRecord;
        Assert.Equal(20, r.totalPays);
        Assert.Equal(1, r.hitInfoList.Single().hitLine.id);
        Assert.Equal(20, Machine(2).GetResult(new List<int> { 0, 0, 8 }).currRecord.totalPays);
        Assert.Equal(500, Machine(2).GetResult(new List<int> { 8, 8, 8 }).currRecord.totalPays);

        // Combos: two sevens on a line make the third reel a combo reel.
        Assert.Equal(new List<int> { 4, 4 }, Machine(1).GetResult(new List<int> { 6, 6, 0 }).currRecord.comboInfoList.Single().combo.combos);
        Assert.Empty(Machine(1).GetResult(new List<int> { 6, 0, 0 }).currRecord.comboInfoList);

        // Scatters: counted over the windows; a listed count replaces the line pays.
        System.Action<Section> scatter = s =>
        {
            s.symbols[3].specialType = SpecialType.SCATTER;
            s.symbols[3].rewardKeys = new List<int> { 3 };
            s.symbols[3].rewardValues = new List<int> { 500 };
        };
        // With symbol 3 made a scatter, the board 4, 3, 5 pays 100 and flashes 4, 4, 4. The board
        // 4, 3, 0 pays 0 and is marked isPaytable.
        r = Machine(1, scatter).GetResult(new List<int> { 4, 3, 5 }).currRecord;
        Assert.Equal(100, r.totalPays);
        Assert.Equal(new List<int> { 4, 4, 4 }, r.flashList);
        r = Machine(1, scatter).GetResult(new List<int> { 4, 3, 0 }).currRecord;
        Assert.Equal(0, r.totalPays);
        Assert.True(r.isPaytable);

        // Weights by level: below 6 the third set, 6-10 the second, 11 and up the first.
        System.Action<Section> plans = s =>
        {
            s.wheels.weightRatio3 = new List<int> { 1, 0 };
            s.wheels.weightRatio2 = new List<int> { 0, 1 };
            s.wheels.weightRatio1 = new List<int> { 0, 1 };
            foreach (Wheel w in s.wheels.wheelList)
            {
                w.weightBase = w.symbolList.Select((x, k) => k == 0 ? 1 : 0).ToList();
                w.weightPlan2 = w.symbolList.Select((x, k) => k == 2 ? 1 : 0).ToList();
                w.weightPlan1 = w.symbolList.Select((x, k) => k == 4 ? 1 : 0).ToList();
            }
        };
        // Each weight plan puts all its weight on one stop: 0 for base, 2 for plan 2 and 4 for
        // plan 1. The stops drawn show the plan chosen at levels 1, 6 to 10, and 11.
        Assert.Equal(new List<int> { 0, 0, 0 }, Machine(2, plans).GetResult().currRecord.randomList);
        Player.AddExp(37500);
        Assert.Equal(new List<int> { 2, 2, 2 }, Machine(2, plans).GetResult().currRecord.randomList);
        Player.AddExp(200000);
        Assert.Equal(11, Player.Level);
        Assert.Equal(new List<int> { 4, 4, 4 }, Machine(2, plans).GetResult().currRecord.randomList);

        // Invalid results are drawn again: a paying table listed in withoutTable, a listed board.
        SlotMachine machine = Machine(2, s =>
        {
            s.withoutTable = new List<int> { 5 };
            s.withoutTables = new List<WithoutTable> { new WithoutTable { result = new List<int> { 1, 1, 1 } } };
            foreach (Wheel w in s.wheels.wheelList)
            {
                w.weightBase = w.symbolList.Select((x, k) => k < 2 ? 1 : 0).ToList();
            }
        });
        var boards = new HashSet<string>();
        for (int i = 0; i < 80; i++)
        {
            boards.Add(string.Join(",", machine.GetResult().currRecord.randomList));
        }
        // With weight on stops 0 and 1 for three reels, there are 2 x 2 x 2 = 8 boards. Dropping
        // 0,0,0 and 1,1,1 leaves 6. Eighty draws make it near certain that each of those 6
        // appears.
        Assert.Equal(6, boards.Count);
        Assert.DoesNotContain("0,0,0", boards);
        Assert.DoesNotContain("1,1,1", boards);
    }
}
