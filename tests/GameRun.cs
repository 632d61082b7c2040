using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game in this process as the host does: the host's scene table, the resource server
/// stand-in (serving a copy of its files that a test may change) behind http_proxy, a fresh
/// persistentDataPath, and frames run by the engine stand-in.
/// </summary>
public static class GameRun
{
    public static readonly string Root = Program.RepoRoot();
    public static readonly string ServerFiles = Path.Combine(Path.GetTempPath(), "slot-tests-server-" + Environment.ProcessId);
    public static readonly string ServerVersionFile = Path.Combine(ServerFiles, "SlotNewRes", "RealFunSlots", "Android", "section.version");
    public static ResourceServer Server;
    /// <summary>The game server stand-in, a new one for each start (its clock is the engine's).</summary>
    public static GameServer GameServer;
    public static readonly List<string> Log = new List<string>();
    static int sPort;

    static GameRun()
    {
        CopyDir(Path.Combine(Root, "stubs", "ResourceServer", "files"), ServerFiles);
        Server = new ResourceServer(ServerFiles);
        sPort = Server.Port;
        Program.UseProxy(Server.ProxyUrl);
        Program.RegisterScenes();
        Debug.Sink = (type, text) => Log.Add(type + ": " + text);
    }

    static void CopyDir(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
    }

    /// <summary>Stops the resource server, or brings it back on the same port.</summary>
    public static void SetServerUp(bool up)
    {
        if (!up && Server != null)
        {
            Server.Dispose();
            Server = null;
        }
        else if (up && Server == null)
        {
            Server = new ResourceServer(ServerFiles, sPort);
        }
    }

    /// <summary>A new, empty persistentDataPath.</summary>
    public static string NewData()
    {
        string data = Path.Combine(Path.GetTempPath(), "slot-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        return data;
    }

    /// <summary>
    /// Clears the previous run and loads the start scene with the given data folder; the titles the
    /// loading screen showed are collected in titles.
    /// </summary>
    public static void Start(string data, List<string> titles = null, string streamingAssets = null)
    {
        Engine.Reset();
        typeof(AppFacade).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        NativeBridge.Alerts.Clear();
        NativeBridge.Requests.Clear();
        NativeBridge.Paid = false;
        Log.Clear();
        Application.dataPath = Root;
        Application.streamingAssetsPath = streamingAssets ?? Path.Combine(Root, "StreamingAssets");
        Application.persistentDataPath = data;
        if (GameServer != null) GameServer.Dispose();
        GameServer = new GameServer();
        LuaFramework.AppConst.SocketAddress = "127.0.0.1";
        LuaFramework.AppConst.SocketPort = GameServer.Port;
        if (titles != null)
        {
            AppFacade.Instance.Controller.RegisterViewCommand(new TitleRecorder(titles), new[] { "UpdateMessage" });
        }
        SceneManager.LoadScene("Start");
        Engine.Step();
    }

    /// <summary>Runs frames until the lobby has started or an alert shows.</summary>
    public static bool RunToLobby()
    {
        return Engine.RunUntil(() => NativeBridge.Alerts.Count > 0 || GameObject.Find("SceneLobby") != null, 120f);
    }

    /// <summary>Starts the game and runs until the lobby is shown and the loading screen has closed.</summary>
    public static void EnterLobby(string data)
    {
        Start(data);
        Assert.True(RunToLobby());
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectsOfType<UIUpdate>().Length == 0 && GameObject.Find("GUI/Camera/UI_Center/coins") != null, 30f), string.Join("\n", Log));
    }

    sealed class TitleRecorder : IView
    {
        readonly List<string> mTitles;

        public TitleRecorder(List<string> titles)
        {
            mTitles = titles;
        }

        public void OnMessage(IMessage message)
        {
            mTitles.Add(message.Body.ToString());
        }
    }
}
