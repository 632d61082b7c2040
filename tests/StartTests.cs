/*
 * Covers the start sequence and its failures. The normal path extracts packaged StreamingAssets
 * into the data folder, loads config and player, starts Lua and enters the lobby. The failure
 * cases are missing packaged content, an unreachable server and a required app upgrade. Further
 * tests check that ThreadManager reports on the main thread and that MusicManager works before any
 * start. Tests that change the server's manifest or state restore it in finally.
 */
using System.Collections.Generic;
using System.IO;
using LuaFramework;
using UnityEngine;
using LuaFramework.Manager;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using Xunit;

public class StartTests
{
    /// <summary>
    /// App folder inside the data folder that holds extracted bundles and the local manifest.
    /// </summary>
    static string DataPath(string data)
    {
        return Path.Combine(data, AppConst.AppName);
    }

    [Fact]
    public void FirstStartExtractsLoadsConfigAndPlayerStartsLuaAndEntersLobby()
    {
        string data = GameRun.NewData();
        var titles = new List<string>();
        GameRun.Start(data, titles);

        // The update panel already exists right after Start, before any engine run.
        GameObject panel = Object.FindObjectsOfType<UIUpdate>()[0].gameObject;
        Assert.NotNull(panel);
        Assert.True(GameRun.RunToLobby(), string.Join("\n", GameRun.Log));

        Assert.Empty(NativeBridge.Alerts);
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        // One "Extracting" title, then "Extracting:i/n" for each manifest item present as a
        // packaged file, where i is its 1-based index among all n. With three items and only 1 and
        // 3 packaged, that gives Extracting, Extracting:1/3, Extracting:3/3. "Loading Config"
        // follows twice.
        List<MyVersionItem> bundles = JsonUtility.FromJson<MyVersionInfo>(File.ReadAllText(Path.Combine(GameRun.Root, "StreamingAssets", "section.version"))).mList;
        var expected = new List<string> { "Extracting" };
        for (int i = 0; i < bundles.Count; i++)
        {
            if (File.Exists(Path.Combine(GameRun.Root, "StreamingAssets", bundles[i].mName))) expected.Add("Extracting:" + (i + 1) + "/" + bundles.Count);
        }
        expected.AddRange(new[] { "Loading Config", "Loading Config" });
        Assert.Equal(expected, titles);
        Assert.Equal(File.ReadAllText(Path.Combine(GameRun.Root, "StreamingAssets", "pkg_config")), File.ReadAllText(Path.Combine(DataPath(data), "pkg_config")));
        // The panel is still shown with progress above zero after the lobby is reached.
        Assert.True(panel.activeInHierarchy);
        Assert.True(panel.GetComponent<UIUpdate>()._slider.value > 0f);

        Assert.Equal(1000, DataManager.Instance.GetHourBonus());
        Assert.Equal(15000, PlayerInfoManager.Instance.PlayerInfo.Gold);
        Assert.Contains("\"_gold\":15000", File.ReadAllText(Util.PlayerDataPath));

        LuaManager lua = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
        var state = (LuaInterface.LuaState)typeof(LuaManager).GetField("lua", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(lua);
        state.DoString("Probe = {} function Probe.read() return LuaFramework.AppConst.AppName, LuaFramework.AppConst.UpdateMode end");
        object[] read = Util.CallMethod("Probe", "read");
        Assert.Equal("Vagas", read[0]);
        Assert.Equal(1.0, System.Convert.ToDouble(read[1]));
    }

    [Fact]
    public void SecondStartSkipsExtractionAndKeepsTheSavedPlayer()
    {
        string data = GameRun.NewData();
        GameRun.Start(data);
        Assert.True(GameRun.RunToLobby());
        // Adds 500 and saves; the restart on the same data keeps 15500 and the udid and skips
        // extraction.
        PlayerInfoManager.Instance.PlayerInfo.AddGold(500);
        string udid = PlayerInfoManager.Instance.PlayerInfo.Udid;
        PlayerInfoManager.Instance.SaveData();

        var titles = new List<string>();
        GameRun.Start(data, titles);
        Assert.True(GameRun.RunToLobby());

        Assert.DoesNotContain("Extracting", titles);
        Assert.Equal(15500, PlayerInfoManager.Instance.PlayerInfo.Gold);
        Assert.Equal(udid, PlayerInfoManager.Instance.PlayerInfo.Udid);
    }

    [Fact]
    public void NewerPackagedConfigIsExtractedAgain()
    {
        string data = GameRun.NewData();
        GameRun.Start(data);
        Assert.True(GameRun.RunToLobby());
        string local = Path.Combine(DataPath(data), "section.version");
        // Dropping the local ConfigVersion to 0 and corrupting pkg_config makes the packaged
        // config newer, so the restart extracts again and the hour bonus reads 1000.
        File.WriteAllText(local, File.ReadAllText(local).Replace("\"ConfigVersion\":1", "\"ConfigVersion\":0"));
        File.WriteAllText(Path.Combine(DataPath(data), "pkg_config"), "stale");

        var titles = new List<string>();
        GameRun.Start(data, titles);
        Assert.True(GameRun.RunToLobby());

        Assert.Contains("Extracting", titles);
        Assert.Equal(1000, DataManager.Instance.GetHourBonus());
    }

    [Fact]
    public void MissingPackagedContentStopsTheStartBeforeAnyManager()
    {
        // An empty folder passed as the third argument leaves the packaged content missing, so no
        // manager or update panel is created.
        GameRun.Start(GameRun.NewData(), null, GameRun.NewData());
        Engine.Run(1f);

        Assert.Null(AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource));
        Assert.Empty(Object.FindObjectsOfType<UIUpdate>());
        Assert.Contains(GameRun.Log, l => l.StartsWith("Error: Packaged content is missing"));
    }

    [Fact]
    public void UnreachableServerIsRetriedAndEndsAtTheConnectAlert()
    {
        // With the server down the start retries: six load-failure warnings, then one connect
        // alert of type 2, still on the Start scene.
        GameRun.SetServerUp(false);
        try
        {
            GameRun.Start(GameRun.NewData());
            Assert.True(GameRun.RunToLobby());
        }
        finally
        {
            GameRun.SetServerUp(true);
        }

        Assert.Single(NativeBridge.Alerts);
        NewVersionNotice notice = JsonUtility.FromJson<NewVersionNotice>(NativeBridge.Alerts[0]);
        Assert.Equal(2, notice.Type);
        Assert.StartsWith("Can not connect to the server", notice.Show);
        Assert.Equal(6, GameRun.Log.FindAll(l => l.StartsWith("Warning: Load failed")).Count);
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ServerNeedingANewerAppShowsTheStoreAlert()
    {
        string original = File.ReadAllText(GameRun.ServerVersionFile);
        // Raising MiniCode to 2 gives an alert of type 1 carrying the store link, and the game
        // stays on Start.
        File.WriteAllText(GameRun.ServerVersionFile, original.Replace("\"MiniCode\":1", "\"MiniCode\":2"));
        try
        {
            GameRun.Start(GameRun.NewData());
            Assert.True(GameRun.RunToLobby());
        }
        finally
        {
            File.WriteAllText(GameRun.ServerVersionFile, original);
        }

        NewVersionNotice notice = JsonUtility.FromJson<NewVersionNotice>(NativeBridge.Alerts[0]);
        Assert.Equal(1, notice.Type);
        Assert.Equal("market://details?id=com.example.slots", notice.Content);
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ThreadManagerDownloadsAnUpdateAndReportsOnTheMainThread()
    {
        string data = GameRun.NewData();
        GameRun.Start(data);
        Assert.True(GameRun.RunToLobby());
        string target = Path.Combine(data, "downloaded");
        // Downloads the server manifest through the proxy URL. The callback records its managed
        // thread id, which must equal the test thread's to show the report arrived on the main
        // thread.
        var ev = new ThreadEvent();
        ev.Key = ConstEvent.UpdateDownload;
        ev.evParams.Add(GameRun.Server.ProxyUrl + "/SlotNewRes/RealFunSlots/Android/section.version");
        ev.evParams.Add(target);
        NotiData done = null;
        int thread = 0;
        AppFacade.Instance.GetManager<ThreadManager>(ManagerName.Thread).AddEvent(ev, d => { done = d; thread = System.Environment.CurrentManagedThreadId; });

        Assert.True(Engine.RunUntil(() => done != null, 30f));
        Assert.Equal(ConstEvent.UpdateDownload, done.evName);
        Assert.Equal(target, done.evParam);
        Assert.Equal(System.Environment.CurrentManagedThreadId, thread);
        Assert.Equal(File.ReadAllText(GameRun.ServerVersionFile), File.ReadAllText(target));
    }

    [Fact]
    public void MusicManagerReachedBeforeTheStartHasItsSource()
    {
        // Resets the engine so nothing has started; first access to MusicManager.Instance must
        // still give it an AudioSource.
        Engine.Reset();

        MusicManager.Instance.PlayBacksound("pkg_sound_common/bg_main", false);

        Assert.NotNull(MusicManager.Instance.GetComponent<AudioSource>());
    }
}
