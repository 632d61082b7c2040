// The host's part of Unity: it sets the Application paths, brings up the resource server stand-in
// and points the game at it, registers the scene table, loads the start scene and runs frames. It
// then reads typed lines from standard input:
//   click <path>            sends OnClick to the object at the path ("GUI/Camera/UI_Center/buy")
//   press <path> [seconds]  holds the object pressed (OnPress true), lets the time pass, releases it
//   wait <seconds>          lets simulated time pass
//   screen                  prints the active objects with their labels, sprites and bars
//   quit
// Options: --data <folder> (the writable persistentDataPath; a folder in the temp path by default)
//          --offline (no resource server: the game's requests find nothing listening).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static string RepoRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        return dir ?? Directory.GetCurrentDirectory();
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
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = Path.GetFullPath(args[++i]);
            else if (args[i] == "--offline") offline = true;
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
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        }
        else
        {
            server = new ResourceServer(Path.Combine(root, "stubs", "ResourceServer", "files"));
            Environment.SetEnvironmentVariable("http_proxy", server.ProxyUrl);
        }
        Console.WriteLine("data: " + data + (offline ? " (offline)" : "; resource server on " + server.ProxyUrl));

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
            default:
                Console.WriteLine("commands: click <path>, press <path> [seconds], wait <seconds>, screen, quit");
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
    /// machine's scene) with its label texts, sprite names and bars.
    /// </summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null && t.GetComponentsInChildren<Camera>().Length > 0) Print(t, 0, sb);
        }
        foreach (string alert in NativeBridge.Alerts) sb.AppendLine("alert: " + alert);
        return sb.ToString();
    }

    static void Print(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        sb.Append(new string(' ', depth * 2)).Append(t.name);
        foreach (UILabel label in t.GetComponents<UILabel>()) sb.Append("  label \"").Append(label.text).Append('"');
        foreach (UISprite sprite in t.GetComponents<UISprite>()) sb.Append("  sprite ").Append(sprite.spriteName);
        foreach (UISlider slider in t.GetComponents<UISlider>()) sb.Append("  bar ").Append(slider.value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, sb);
    }
}
