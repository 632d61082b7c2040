// The host's part of Unity: it sets the Application paths, brings up the resource server stand-in
// and points the game at it, registers the scene table, loads the start scene and runs frames. It
// then reads typed lines from standard input:
//   click <path>            sends OnClick to the object at the path ("GUI/Camera/UI_Center/buy")
//   press <path> [seconds]  holds the object pressed (OnPress true), lets the time pass, releases it
//   wait <seconds>          lets simulated time pass
//   screen                  prints the active objects with their labels, sprites, textures and bars,
//                           and the texts of the last frame's OnGUI
//   add <Comp(field=value), Comp>  a new object carrying these components (recipe settings)
//   key <A|S|W>             the key counts as pressed down in the next frame
//   button <text>           presses the OnGUI button of that text in the next frame
//   quit
// Options: --data <folder> (the writable persistentDataPath; a folder in the temp path by default)
//          --offline (no resource server: the game's requests find nothing listening),
//          --no-game-server (the tournament/mail server stand-in stays down),
//          --run-rate (AppConst.DebugRunRate: entering a machine logs its slot statistics).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static readonly System.Collections.Generic.List<GameObject> sAdded = new System.Collections.Generic.List<GameObject>();

    public static string RepoRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        return dir ?? Directory.GetCurrentDirectory();
    }

    [DllImport("libc")]
    static extern int setenv(string name, string value, int overwrite);

    /// <summary>
    /// Sends the game's http and https requests to the proxy and has the process trust the resource
    /// server's certificate: OpenSSL reads SSL_CERT_FILE from the process environment, which
    /// Environment.SetEnvironmentVariable leaves unchanged on Linux.
    /// </summary>
    public static void UseProxy(string proxy)
    {
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        Environment.SetEnvironmentVariable("https_proxy", proxy);
        setenv("SSL_CERT_FILE", ResourceServer.CertificateFile, 1);
    }

    /// <summary>The scenes of the build: what each scene's root objects carry.</summary>
    public static void RegisterScenes()
    {
        SceneManager.Register("Start",
            new SceneObject("GlobalGenerator", typeof(GlobalGenerator)),
            new SceneObject("GUI", typeof(UIRoot)),
            new SceneObject("GUI/Camera", "GuiCamera", typeof(Camera)));
        SceneManager.Register("Lobby", new SceneObject("SceneLobby", typeof(SceneLobby)));
        SceneManager.Register("PlayLevel", new SceneObject("ScenePlay", typeof(ScenePlay)));
    }

    public static int Main(string[] args)
    {
        string root = RepoRoot();
        string data = Path.Combine(Path.GetTempPath(), "slot-game-data");
        bool offline = false;
        bool gameServerUp = true;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = Path.GetFullPath(args[++i]);
            else if (args[i] == "--offline") offline = true;
            else if (args[i] == "--no-game-server") gameServerUp = false;
            else if (args[i] == "--run-rate") AppConst.DebugRunRate = true;
        }
        Directory.CreateDirectory(data);
        Application.dataPath = root;
        Application.streamingAssetsPath = Path.Combine(root, "StreamingAssets");
        Application.persistentDataPath = data;

        StreamWriter log = new StreamWriter(Path.Combine(data, "Player.log"), false) { AutoFlush = true };
        Debug.Sink = (type, text) =>
        {
            log.WriteLine("[" + type + "] " + text);
            if (type == LogType.Error || type == LogType.Exception) Console.Error.WriteLine("[" + type + "] " + text);
        };

        ResourceServer server = null;
        if (offline)
        {
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            UseProxy("http://127.0.0.1:" + port);
        }
        else
        {
            server = new ResourceServer(Path.Combine(root, "stubs", "ResourceServer", "files"));
            UseProxy(server.ProxyUrl);
        }
        Console.WriteLine("data: " + data + (offline ? " (offline)" : "; resource server on " + server.ProxyUrl));
        GameServer gameServer = gameServerUp ? new GameServer() : null;
        if (gameServer != null)
        {
            AppConst.SocketAddress = "127.0.0.1";
            AppConst.SocketPort = gameServer.Port;
        }
        Console.WriteLine(gameServer != null ? "game server on 127.0.0.1:" + gameServer.Port : "game server down");

        RegisterScenes();
        SceneManager.LoadScene("Start");
        Engine.Step();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                if (!Command(words)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        if (server != null) server.Dispose();
        if (gameServer != null) gameServer.Dispose();
        return 0;
    }

    static bool Command(string[] words)
    {
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                Engine.RunUntil(() => false, float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "screen":
                Console.Write(Screen());
                break;
            case "click":
                Find(words[1]).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                Engine.Step();
                break;
            case "press":
                GameObject go = Find(words[1]);
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                Engine.RunUntil(() => false, words.Length > 2 ? float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture) : Engine.DefaultFrame);
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                Engine.Step();
                break;
            case "add":
                string components = string.Join(" ", words, 1, words.Length - 1);
                sAdded.Add(AssetBundle.Attach(components.Split('(', ',')[0].Trim(), components));
                Engine.Step();
                break;
            case "key":
                Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Step();
                break;
            case "button":
                string text = string.Join(" ", words, 1, words.Length - 1);
                if (!GUI.Shown.Contains("[" + text + "]")) throw new ArgumentException("no button " + text);
                GUI.Click(text);
                Engine.Step();
                break;
            default:
                Console.WriteLine("commands: click <path>, press <path> [seconds], wait <seconds>, screen, add <Comp(field=value), Comp>, key <A|S|W>, button <text>, quit");
                break;
        }
        return true;
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) throw new ArgumentException("no active object at " + path);
        return go;
    }

    /// <summary>
    /// What the renderer would show: each active object under a camera's root (the GUI root, a
    /// machine's scene) or added by the host, with its label texts, sprite names and bars; then the
    /// texts of the last frame's OnGUI.
    /// </summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null && (t.GetComponentsInChildren<Camera>().Length > 0 || sAdded.Contains(t.gameObject))) Print(t, 0, sb);
        }
        foreach (string shown in GUI.Shown) sb.AppendLine("gui: " + shown);
        foreach (string alert in NativeBridge.Alerts) sb.AppendLine("alert: " + alert);
        return sb.ToString();
    }

    static void Print(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        sb.Append(new string(' ', depth * 2)).Append(t.name);
        foreach (UILabel label in t.GetComponents<UILabel>()) sb.Append("  label \"").Append(label.text).Append('"');
        foreach (UISprite sprite in t.GetComponents<UISprite>()) sb.Append("  sprite ").Append(sprite.spriteName).Append(sprite.fillAmount < 1f ? " fill " + sprite.fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : "");
        foreach (UITexture tex in t.GetComponents<UITexture>()) if (tex.mainTexture != null) sb.Append("  texture ").Append(tex.mainTexture.name);
        foreach (UISlider slider in t.GetComponents<UISlider>()) sb.Append("  bar ").Append(slider.value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, sb);
    }
}
