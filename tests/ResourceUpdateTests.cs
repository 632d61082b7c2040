/*
 * Tests the start-up update against a local file server. Each test rewrites the server's version
 * manifest and sometimes a served file, starts the game on a fresh data folder, then checks the
 * "Updating" titles, the local section.version manifest and the files on disk. The served folder
 * and manifest are shared, so every change is undone in a finally block. A scene bundle is fetched
 * at start only when a local copy exists; otherwise its lobby cell fetches it on click.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;
using Xunit;

public class ResourceUpdateTests
{
    /// <summary>
    /// Folder the test server serves this app's Android bundles from.
    /// </summary>
    static readonly string Served = Path.Combine(GameRun.ServerFiles, "RealFunSlots", "Android");
    const string Cells = "GUI/Camera/UI_Center/machines/view/table/";

    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 text, the form these tests write into mMd5.
    /// </summary>
    static string Md5(string text)
    {
        return System.Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }

    static MyVersionInfo Local(string data)
    {
        return JsonUtility.FromJson<MyVersionInfo>(File.ReadAllText(Path.Combine(data, AppConst.AppName, "section.version")));
    }

    /// <summary>
    /// Fails with the run log if the lobby isn't reached. It returns only the "Updating" titles,
    /// e.g. "Updating:1/1" for one downloaded file.
    /// </summary>
    static List<string> Start(string data)
    {
        var titles = new List<string>();
        GameRun.Start(data, titles);
        Assert.True(GameRun.RunToLobby(), string.Join("\n", GameRun.Log));
        return titles.FindAll(t => t.StartsWith("Updating"));
    }

    [Fact]
    public void StartDownloadsChangedBundlesOverHttpsAndSceneBundlesOnlyWhenLocal()
    {
        string original = File.ReadAllText(GameRun.ServerVersionFile);
        // The served config lowers one unlock level from 3 to 2, so cell 3's lock label can show
        // that the new config was loaded.
        string config = File.ReadAllText(Path.Combine(GameRun.Root, "StreamingAssets", "pkg_config")).Replace("\"unLockLevel\":3", "\"unLockLevel\":2");
        File.WriteAllText(Path.Combine(Served, "pkg_config"), config);
        MyVersionInfo server = JsonUtility.FromJson<MyVersionInfo>(original);
        server.ConfigVersion = 2;
        server.FindItem("pkg_config").mMd5 = Md5(config);
        // The scene hash matches no served file, and no local copy exists, so only the config is
        // downloaded: one of one.
        server.FindItem("pkg_scene_14").mMd5 = Md5("newer machine");
        File.WriteAllText(GameRun.ServerVersionFile, JsonUtility.ToJson(server));
        try
        {
            string data = GameRun.NewData();
            string scene = Path.Combine(data, AppConst.AppName, "pkg_scene_14");
            Assert.Equal(new List<string> { "Updating:1/1" }, Start(data));
            MyVersionInfo local = Local(data);
            // The local manifest takes the server's config version and both hashes, including the
            // hash of the scene bundle that was not fetched.
            Assert.Equal(2, local.ConfigVersion);
            Assert.Equal(Md5(config), local.FindItem("pkg_config").mMd5);
            Assert.Equal(Md5("newer machine"), local.FindItem("pkg_scene_14").mMd5);
            Assert.False(File.Exists(scene));
            Assert.True(Engine.RunUntil(() => GameObject.Find(Cells + "UI_Center_Cell_3(Clone)") != null, 10f));
            Assert.Equal("2", GameObject.Find(Cells + "UI_Center_Cell_3(Clone)/state/lock/level").GetComponent<UILabel>().text);

            // A second start with nothing changed downloads nothing.
            Assert.Empty(Start(data));

            // With a stale local copy present and the server hash matching the served file, the
            // start downloads the scene bundle and replaces it.
            File.WriteAllText(scene, "older machine");
            server.FindItem("pkg_scene_14").mMd5 = Md5(File.ReadAllText(Path.Combine(Served, "pkg_scene_14")));
            File.WriteAllText(GameRun.ServerVersionFile, JsonUtility.ToJson(server));
            Assert.Equal(new List<string> { "Updating:1/1" }, Start(data));
            Assert.Equal(File.ReadAllText(Path.Combine(Served, "pkg_scene_14")), File.ReadAllText(scene));
            Assert.Equal(server.FindItem("pkg_scene_14").mMd5, Local(data).FindItem("pkg_scene_14").mMd5);
        }
        finally
        {
            File.WriteAllText(GameRun.ServerVersionFile, original);
            File.Delete(Path.Combine(Served, "pkg_config"));
        }
    }

    [Fact]
    public void NewFileInASubfolderIsDownloadedAtTheNextStartAfterAnUnfinishedUpdate()
    {
        string original = File.ReadAllText(GameRun.ServerVersionFile);
        MyVersionInfo server = JsonUtility.FromJson<MyVersionInfo>(original);
        // The manifest lists a subfolder file the server doesn't serve yet. The first start
        // reaches "Updating:1/1" but never writes it, and the test goes on without reaching the
        // lobby.
        server.mList.Add(new MyVersionItem { mName = "extra/pkg_extra", mMd5 = Md5("extra") });
        File.WriteAllText(GameRun.ServerVersionFile, JsonUtility.ToJson(server));
        string served = Path.Combine(Served, "extra", "pkg_extra");
        try
        {
            string data = GameRun.NewData();
            string local = Path.Combine(data, AppConst.AppName, "extra", "pkg_extra");
            var titles = new List<string>();
            GameRun.Start(data, titles);
            Assert.True(Engine.RunUntil(() => titles.Contains("Updating:1/1"), 20f));
            Assert.False(File.Exists(local));

            // Once the file is served, the next start on the same data downloads it into the
            // matching subfolder and records its hash.
            Directory.CreateDirectory(Path.GetDirectoryName(served));
            File.WriteAllText(served, "extra");
            Assert.Equal(new List<string> { "Updating:1/1" }, Start(data));
            Assert.Equal("extra", File.ReadAllText(local));
            Assert.Equal(Md5("extra"), Local(data).FindItem("extra/pkg_extra").mMd5);
        }
        finally
        {
            File.WriteAllText(GameRun.ServerVersionFile, original);
            // The served file is created partway through, so it may not exist here.
            if (File.Exists(served)) File.Delete(served);
        }
    }

    [Fact]
    public void LobbyCellDownloadsItsMachineOnClickAndOffersItAgainAfterAFailure()
    {
        string data = GameRun.NewData();
        Start(data);
        string cell = Cells + "UI_Center_Cell_14(Clone)";
        Assert.True(Engine.RunUntil(() => GameObject.Find(cell) != null, 10f));
        UIMachineState state = GameObject.Find(cell).GetComponent<UICenterCell>().mStateUI;
        // Scene 14 has no local copy yet, so its cell shows the need-download mark.
        Assert.True(state.mObjNeedDownload.activeInHierarchy);
        string served = Path.Combine(Served, "pkg_scene_14");
        string local = Path.Combine(data, AppConst.AppName, "pkg_scene_14");

        // With the served bundle moved away the click's download fails; finally moves it back for
        // the later clicks and other tests.
        File.Move(served, served + ".away");
        try
        {
            GameObject.Find(cell + "/machine").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            // The mark hides as soon as the cell is clicked. IsLoadWWW stays true while the
            // download runs.
            Assert.False(state.mObjNeedDownload.activeSelf);
            Assert.True(Engine.RunUntil(() => !ResourceManager.Instance.IsLoadWWW("pkg_scene_14"), 20f));
        }
        finally
        {
            File.Move(served + ".away", served);
        }
        // After the failure the mark is back and nothing was written, so the cell can be clicked
        // again.
        Assert.True(state.mObjNeedDownload.activeInHierarchy);
        Assert.False(File.Exists(local));

        // With the file served, the state overlay stays shown during the download and hides once
        // the bundle is written to disk.
        GameObject.Find(cell + "/machine").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Assert.True(state.gameObject.activeSelf);
        Assert.False(state.mObjNeedDownload.activeSelf);
        Assert.True(ResourceManager.Instance.IsLoadWWW("pkg_scene_14"));
        Assert.True(Engine.RunUntil(() => !ResourceManager.Instance.IsLoadWWW("pkg_scene_14"), 20f));
        Assert.Equal(File.ReadAllText(served), File.ReadAllText(local));
        Assert.False(state.gameObject.activeSelf);

        // A third click, now with the bundle local, enters the machine; the test waits for the
        // spin button before reading the section.
        GameObject.Find(cell + "/machine").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Assert.True(Engine.RunUntil(() => GameObject.Find("GUI/Camera/UI_Section/bottom/spin") != null, 20f));
        Assert.Equal("Golden Reels", DataManager.Instance.GetSection().name);
    }
}
