/*
 * Each lobby test starts the game through GameRun on a fresh data folder, or again on the same
 * one, and runs frames until the lobby's coins label shows. It then reads labels and objects found
 * by path under the center panel. Clicks are sent as OnClick messages. Time moves only through
 * Engine.Run or Engine.Step, so countdowns and loads follow the engine's clock, not the wall
 * clock. A test that restarts on the same folder sees only the player state that lasted across the
 * restart.
 */
using System.Collections.Generic;
using System.IO;
using Data;
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    const string Center = "GUI/Camera/UI_Center/";

    static string Text(string path)
    {
        // GameObject.Find returns null for a path that is not shown, so a missing label fails here
        // with an exception rather than an assertion.
        return GameObject.Find(Center + path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void LobbyShowsThePlayerAndACellPerGateWithItsLock()
    {
        GameRun.EnterLobby(GameRun.NewData());

        // A new player starts with 15,000 coins, at level 1, with an empty experience bar.
        Assert.Equal("15,000", Text("coins"));
        Assert.Equal("1", Text("level"));
        Assert.Equal(0f, GameObject.Find(Center + "exp").GetComponent<UISlider>().value);
        var cells = new List<string>();
        foreach (Transform cell in GameObject.Find(Center + "machines/view/table").transform)
        {
            cells.Add(cell.name);
        }
        Assert.Equal("UI_Center_Cell_Slider(Clone)", cells[0]);
        Assert.Equal("UI_Center_Cell_comingsoon(Clone)", cells[cells.Count - 1]);
        Gate[] gates = DataManager.Instance.GateArray;
        // The table holds one cell per gate, plus the leading slider cell and the trailing
        // coming-soon cell.
        Assert.Equal(gates.Length + 2, cells.Count);
        foreach (Gate gate in gates)
        {
            GameObject locked = GameObject.Find(Center + "machines/view/table/UI_Center_Cell_" + gate.idx + "(Clone)/state/lock");
            // At level 1, only gates with an unlock level above 1 show a lock, and the lock's
            // label holds that level.
            Assert.Equal(gate.unLockLevel > 1, locked != null);
            if (locked != null) Assert.Equal(gate.unLockLevel.ToString(), locked.transform.Find("level").GetComponent<UILabel>().text);
        }
    }

    [Fact]
    public void HourlyBonusPaysOnceAndRestartsTheCountdown()
    {
        string data = GameRun.NewData();
        GameRun.EnterLobby(data);
        PlayerInfo player = PlayerInfoManager.Instance.PlayerInfo;
        long before = player.Gold;

        GameObject.Find(Center + "collect").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Assert.Null(GameObject.Find(Center + "collect"));
        // About 1.5 s into the new hour the countdown reads just under 60:00, so it starts with
        // "59:5". The further 2 s must change the text.
        Engine.Run(1.5f);
        string shown = Text("countdown/time");
        Engine.Run(2f);

        // The bonus is paid once. The label shows the new gold formatted, and the player file
        // holds it as "_gold":N.
        Assert.Equal(before + player.GetHourBonusValue(), player.Gold);
        Assert.Equal(Util.ConvertToFormatWithOut(player.Gold.ToString()), Text("coins"));
        Assert.Contains("\"_gold\":" + player.Gold, File.ReadAllText(Util.PlayerDataPath));
        Assert.StartsWith("59:5", shown);
        Assert.NotEqual(shown, Text("countdown/time"));
    }

    [Fact]
    public void HourlyBonusIsReadyOnlyAnHourAfterTheLastCollect()
    {
        string data = GameRun.NewData();
        GameRun.EnterLobby(data);
        // The last collect is set 59 min 30 s ago, in milliseconds (3,540,000 + 30,000 =
        // 3,570,000). That leaves 30 s of the hour, so after the restart the collect button stays
        // hidden and the countdown starts with "00:".
        PlayerInfoManager.Instance.PlayerInfo.SetLastHoursTime(Util.GetTimeStamp() - 59 * 60 * 1000 - 30 * 1000);

        GameRun.EnterLobby(data);
        Assert.Null(GameObject.Find(Center + "collect"));
        Assert.StartsWith("00:", Text("countdown/time"));

        // The last collect is now exactly 3,600,000 ms ago. The hour is complete, so the collect
        // button shows and the countdown is gone.
        PlayerInfoManager.Instance.PlayerInfo.SetLastHoursTime(Util.GetTimeStamp() - 60 * 60 * 1000);
        GameRun.EnterLobby(data);
        Assert.NotNull(GameObject.Find(Center + "collect"));
        Assert.Null(GameObject.Find(Center + "countdown"));
    }

    class ProbeView : MonoBehaviour, IUIView
    {
        public static readonly List<string> Calls = new List<string>();

        /// <summary>
        /// Each hook records whether the window's object was active when it was called, which shows
        /// where activation falls between the hooks.
        /// </summary>
        public void BeforeShowUI(UIManager.UINode node) { Calls.Add("BeforeShow " + node.gameObject.activeSelf); }
        public void AfterShowUI(UIManager.UINode node) { Calls.Add("AfterShow " + node.gameObject.activeSelf); }
        public void BeforeCloseUI(UIManager.UINode node) { Calls.Add("BeforeClose " + node.gameObject.activeSelf); }
        public void AfterCloseUI(UIManager.UINode node) { Calls.Add("AfterClose " + node.gameObject.activeSelf); }
    }

    [Fact]
    public void WindowsShowAndCloseAroundTheirViewsHooks()
    {
        GameRun.EnterLobby(GameRun.NewData());
        ProbeView.Calls.Clear();
        UIManager.Instance.RegisterUI<ProbeView>("Probe", "PointPrefab");

        UIManager.Instance.ShowUIOld("Probe", UIDepthType.Default, false, node => ProbeView.Calls.Add("callback " + node.name));
        Engine.Step();
        GameObject window = GameObject.Find("GUI/Camera/Probe");
        Assert.NotNull(window.GetComponent<ProbeView>());
        // A second close and a second show each add no hooks. The unregistered name opens nothing
        // and logs an error that names it.
        UIManager.Instance.Close("Probe");
        UIManager.Instance.Close("Probe");
        UIManager.Instance.ShowUIOld("Probe", UIDepthType.Default);
        UIManager.Instance.ShowUIOld("Probe", UIDepthType.Default);
        UIManager.Instance.ShowUIOld("NotRegistered", UIDepthType.Default);
        Engine.Step();

        Assert.Equal(new[] { "BeforeShow False", "AfterShow True", "callback Probe", "BeforeClose True", "AfterClose False", "BeforeShow False", "AfterShow True" }, ProbeView.Calls);
        // The closed window is kept and reused on the next show instead of being built again.
        Assert.Same(window, GameObject.Find("GUI/Camera/Probe"));
        Assert.Null(GameObject.Find("GUI/Camera/NotRegistered"));
        Assert.Contains("Error: 窗口没有注册：NotRegistered", GameRun.Log);
    }

    [Fact]
    public void AWindowShownTwiceBeforeItsLoadOpensOnce()
    {
        GameRun.EnterLobby(GameRun.NewData());
        var shown = new List<UIManager.UINode>();
        UIManager.Instance.RegisterUI<ProbeView>("Probe", "PointPrefab");

        // All four show calls come before any load finishes, and the 0.5 s run lets the loads end.
        // Both callbacks get the same open node, and the camera holds exactly one object of each
        // name.
        UIManager.Instance.ShowUIOld("Probe", UIDepthType.Default, false, shown.Add);
        UIManager.Instance.ShowUIOld("Probe", UIDepthType.Default, false, shown.Add);
        UIManager.Instance.ShowUI("PointPrefab", UIDepthType.Default, null);
        UIManager.Instance.ShowUI("PointPrefab", UIDepthType.Default, null);
        Engine.Run(0.5f);

        Assert.Equal(2, shown.Count);
        Assert.Same(shown[0], shown[1]);
        Assert.True(shown[0].IsOpen);
        var windows = new List<string>();
        foreach (Transform child in GameObject.Find("GUI/Camera").transform)
        {
            windows.Add(child.name);
        }
        Assert.Single(windows, "Probe");
        Assert.Single(windows, "PointPrefab");
    }

    [Fact]
    public void CoinLabelFollowsGoldChangesBelowThirtyCoins()
    {
        GameRun.EnterLobby(GameRun.NewData());
        PlayerInfo player = PlayerInfoManager.Instance.PlayerInfo;
        player.AddGold(20);
        // Only this first change is followed by a "gold" message. The second change is not, so the
        // label must follow it on its own within 2 s: 15,000 + 20 = 15,020, then 15,020 - 25 =
        // 14,995.
        AppFacade.Instance.SendMessageCommand("gold", string.Empty);
        Engine.Run(2f);
        Assert.Equal("15,020", Text("coins"));
        player.UseGold(25);
        Engine.Run(2f);
        Assert.Equal("14,995", Text("coins"));
    }

    [Fact]
    public void TableBuildsAGateAddedAfterThePreloadScriptCellsUnderItAndRoundsColumnsUp()
    {
        GameRun.EnterLobby(GameRun.NewData());
        OWTableView table = GameObject.Find(Center + "machines").GetComponent<OWTableView>();
        // The new gate goes only into the player's sorted list, giving one cell more than
        // GateArray plus the slider and coming-soon cells. It is built after coming-soon, which
        // therefore ends up second to last.
        PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetSortList().Add(new MyGateItem { _baseInfo = new Gate { idx = 99, sortOrder = 99 } });
        table._row = 3;
        table.UpdateTable(true);
        Assert.Equal(DataManager.Instance.GateArray.Length + 3, table._cellList.Count);
        Assert.Equal("UI_Center_Cell_comingsoon(Clone)", table._cellList[table._cellList.Count - 2].name);
        // Columns are the cell count over three rows, rounded up. For example, 16 cells give (16 +
        // 2) / 3 = 6 columns.
        Assert.Equal((table._cellList.Count + 2) / 3, table._uiTable.columns);

        var lua = (LuaInterface.LuaState)typeof(LuaManager).GetField("lua", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua));
        // The Lua state comes from the manager's private field. The name function returns a prefab
        // for indices 0 and 1 and nil after that, so the table stops at two cells, each parented
        // to the table's transform.
        lua.DoString("TableProbe = {} function TableProbe.name(i) if i < 2 then return 'PointPrefab' end return nil end function TableProbe.obj(i, go) end");
        table.Init(lua.GetFunction("TableProbe.name"), lua.GetFunction("TableProbe.obj"));
        table.UpdateTable(true);
        Assert.Equal(2, table._cellList.Count);
        Assert.All(table._cellList, cell => Assert.Same(table._uiTable.transform, cell.transform.parent));
    }
}
