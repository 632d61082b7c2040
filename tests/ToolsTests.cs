/*
 * Attaches developer tool components to new objects and drives them like the host would: stepping
 * the engine, pressing keys and clicking labelled GUI buttons. Each test checks the tool's effect
 * in files, the log, the scene or UI labels. The XML test reads WSXmlTools' parse rules directly
 * and covers both plain and AES-encrypted attribute values. Most tests reach the lobby first so
 * game data and the UI are loaded before a tool runs.
 */
using System.IO;
using System.Linq;
using System.Xml;
using LuaFramework;
using UnityEngine;
using Xunit;

/// <summary>The developer tools, attached to new objects and driven as the host does.</summary>
public class ToolsTests
{
    static GameObject Attach(string components)
    {
        // The text before the first '(' or ',' becomes the object name, so
        // "XScreenshot(m_strSavePath=...), Camera, ..." yields "XScreenshot"; one step lets the
        // new components run before the test drives them.
        GameObject go = AssetBundle.Attach(components.Split('(', ',')[0], components);
        Engine.Step();
        return go;
    }

    static void Button(string text)
    {
        // GUI.Shown lists drawn buttons as bracketed labels, so a missing button fails before the
        // click.
        Assert.Contains("[" + text + "]", GUI.Shown);
        GUI.Click(text);
        Engine.Step();
    }

    [Fact]
    public void XmlReaderRulesPlainAndEncrypted()
    {
        var doc = new XmlDocument();
        doc.LoadXml("<e i='7' bad='abc' empty='' b='1' b2='true' s='-1' a='1;x;3' p='2.5;4'/>");
        XmlElement e = doc.DocumentElement;
        // A number parses, non-numeric text gives 0, and an empty or missing attribute gives -1.
        Assert.Equal(7, WSXmlTools.XmlGetInt(e, "i"));
        Assert.Equal(0, WSXmlTools.XmlGetInt(e, "bad"));
        Assert.Equal(-1, WSXmlTools.XmlGetInt(e, "empty"));
        Assert.Equal(-1, WSXmlTools.XmlGetInt(e, "missing"));
        // "1" reads as true but "true" reads as false, and a string of "-1" reads as null.
        Assert.True(WSXmlTools.XmlGetBool(e, "b"));
        Assert.False(WSXmlTools.XmlGetBool(e, "b2"));
        Assert.Null(WSXmlTools.XmlGetStr(e, "s"));
        // Array items are split on ';' with non-numeric items read as 0; a position reads two
        // ';'-separated floats.
        Assert.Equal(new[] { 1, 0, 3 }, WSXmlTools.XmlGetIntArray(e, "a"));
        Assert.Equal(new Vector2(2.5f, 4f), WSXmlTools.XmlGetPos(e, "p"));

        // A value longer than one AES block checks that multi-block decryption works.
        string longText = "a value longer than one AES block";
        e.SetAttribute("i", AES.AESEncrypt("42", WSXmlTools.password));
        e.SetAttribute("s", AES.AESEncrypt(longText, WSXmlTools.password));
        // The decrypt switch is static, so it is cleared in finally to keep other tests on plain
        // values.
        WSXmlTools.AESEncryptValue = true;
        try
        {
            Assert.Equal(42, WSXmlTools.XmlGetInt(e, "i"));
            Assert.Equal(longText, WSXmlTools.XmlGetStr(e, "s"));
        }
        finally
        {
            WSXmlTools.AESEncryptValue = false;
        }
    }

    [Fact]
    public void ReadLevelWritesTheXmlLevelsAsJson()
    {
        string data = GameRun.NewData();
        GameRun.Start(data);
        Assert.True(GameRun.RunToLobby());
        string xml = Path.Combine(data, "levels.xml");
        // Level 2 has no maxBet, which is written as -1, following the missing-attribute rule;
        // each level attribute becomes idx.
        File.WriteAllText(xml, "<list><item level='1' exp='500' gold='1000' vipPoint='1' maxBet='500'/><item level='2' exp='2000' gold='2000' vipPoint='2'/></list>");
        Attach("ReadLevel(mXml=" + xml + ")");

        Button("Generate");

        Assert.Equal("{\"level\":[{\"idx\":1,\"gold\":1000,\"exp\":500,\"vipPoint\":1,\"maxBet\":500},{\"idx\":2,\"gold\":2000,\"exp\":2000,\"vipPoint\":2,\"maxBet\":-1}]}",
            File.ReadAllText(Util.DataPath + "level.txt"));
    }

    [Fact]
    public void Test2ButtonsAdvanceTheLobbyMissionsThroughLua()
    {
        GameRun.Start(GameRun.NewData());
        Assert.True(GameRun.RunToLobby());
        Engine.Run(1f);
        // Running one second first lets the lobby UI build before UICenter is looked up.
        UICenter center = Object.FindObjectsOfType<UICenter>()[0];
        MyDailyMissionInfo missions = PlayerInfoManager.Instance.PlayerInfo._missionInfo;
        Attach("Test2");

        Button("收集一次每日登录");
        Assert.Equal(new[] { 1f, 0f, 0f }, center._spDailyMissionList.Select(s => s.fillAmount));
        Button("玩老虎机1");
        Button("玩老虎机1");
        Assert.Equal(1, missions._missionList[2]._curProgress);
        Button("玩老虎机2");
        Button("获得一次BIG WIN");

        // After these presses all three daily missions count as finished, their bars are full, and
        // the saved player file records the finish.
        Assert.Equal(3, missions.GetFinishCount());
        Assert.Equal(new[] { 1f, 1f, 1f }, center._spDailyMissionList.Select(s => s.fillAmount));
        Assert.Contains("\"_isFinish\":true", File.ReadAllText(Util.PlayerDataPath));
    }

    [Fact]
    public void ScreenshotKeysWriteBlankPngFiles()
    {
        string data = GameRun.NewData();
        GameRun.Start(data);
        Assert.True(GameRun.RunToLobby());
        // Pointing dataPath at the test folder puts TestScreenshot's single Screenshot.png there;
        // the shots folder must exist before XScreenshot writes into it.
        Application.dataPath = data;
        Attach("TestScreenshot");
        string shots = Path.Combine(data, "shots") + "/";
        Directory.CreateDirectory(shots);
        Attach("XScreenshot(m_strSavePath=" + shots + "), Camera, GameObject(tag=MainCamera)");

        Input.Press(KeyCode.A);
        Engine.Step();
        Input.Press(KeyCode.W);
        Engine.Run(0.1f);
        Input.Press(KeyCode.S);
        Engine.Run(0.5f);

        byte[] png = File.ReadAllBytes(Path.Combine(data, "Screenshot.png"));
        // Only the first four bytes of the file header and the names of the four numbered shots
        // are checked, not the image contents.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(new[] { "Screenshot-0.png", "Screenshot-1.png", "Screenshot-2.png", "Screenshot-3.png" },
            Directory.GetFiles(shots).Select(Path.GetFileName).OrderBy(n => n));
    }

    [Fact]
    public void FpsLabelAndPunchRotationRunOverFrames()
    {
        GameRun.Start(GameRun.NewData());
        Assert.True(GameRun.RunToLobby());
        Attach("Fps");
        Transform target = Attach("DoTweenTest").transform.Find("Target");
        Engine.Run(1.2f);
        // The engine's simulated frame rate makes the FPS label read exactly 30 after 1.2 seconds.
        Assert.Equal(30f, float.Parse(GUI.Shown.First(t => t.StartsWith("FPS: ")).Substring(5), System.Globalization.CultureInfo.InvariantCulture), 0);

        Button("开始测试");
        Engine.Run(0.2f);
        // The punch rotation is off zero 0.2 seconds in and settled back at zero by 0.9 seconds.
        Assert.NotEqual(Vector3.zero, target.localEulerAngles);
        Engine.Run(0.7f);
        Assert.Equal(Vector3.zero, target.localEulerAngles);
    }

    [Fact]
    public void TestLoadLoadsItsPrefabFromTheUiBundle()
    {
        GameRun.Start(GameRun.NewData());
        Assert.True(GameRun.RunToLobby());
        Attach("TestLoad");
        Button("Load");
        Engine.Run(0.5f);
        Assert.Contains(GameRun.Log, l => l.StartsWith("Log: UI_Vip was loaded successfully"));
        Assert.NotNull(GameObject.Find("UI_Vip(Clone)"));
    }

    [Fact]
    public void FrameAnimationTexturePlaysItsFramesOnItsOwn()
    {
        GameRun.Start(GameRun.NewData());
        Assert.True(GameRun.RunToLobby());
        // With two frames of 0.5 seconds each, the texture shows coin1 at 0.3 s, coin2 at 0.8 s
        // and wraps to coin1 at 1.3 s.
        UITexture texture = Attach("UITexture, FrameAnimationTexture(_picName=pkg_image_ui/coin, _picCount=2, _animTime=0.5)").GetComponent<UITexture>();
        Engine.Run(0.3f);
        Assert.Equal("coin1", texture.mainTexture.name);
        Engine.Run(0.5f);
        Assert.Equal("coin2", texture.mainTexture.name);
        Engine.Run(0.5f);
        Assert.Equal("coin1", texture.mainTexture.name);
    }
}
