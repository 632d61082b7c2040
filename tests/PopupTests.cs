/*
 * Drives lobby popups end to end through the engine harness. Each test starts a fresh data folder
 * and runs to the lobby, then clicks UI objects by hierarchy path. It checks the scene graph,
 * saved prefs, player gold and the native request log. Some tests call ToLobby again on the same
 * data folder to check what a restart kept, such as the music and sound switches or a rating that
 * was already paid.
 */
using System.Collections.Generic;
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;
using Xunit;

public class PopupTests
{
    /// <summary>
    /// Container of the lobby banner slider's items, each found under it by its prefab clone name.
    /// </summary>
    const string Grid = "GUI/Camera/UI_Center/machines/view/table/UI_Center_Cell_Slider(Clone)/slider/view/grid/";
    /// <summary>
    /// Page-indicator dots of the banner slider, expected to hold one child per banner item.
    /// </summary>
    const string Points = "GUI/Camera/UI_Center/machines/view/table/UI_Center_Cell_Slider(Clone)/points";

    /// <summary>
    /// GameObject.Find skips inactive objects, so the assert also fails for a hidden button and
    /// names the path. DontRequireReceiver lets an object without an OnClick handler pass silently.
    /// One simulated second lets the click's effects settle before the next Find.
    /// </summary>
    static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "no active object at " + path);
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Engine.Run(1f);
    }

    /// <summary>
    /// Runs two extra seconds after the lobby so lobby widgets exist before the test searches for
    /// them; calling it again with the same data restarts on the saved state.
    /// </summary>
    static void ToLobby(string data)
    {
        GameRun.Start(data);
        Assert.True(GameRun.RunToLobby());
        Engine.Run(2f);
    }

    /// <summary>
    /// A missing object or label throws here rather than failing an assert.
    /// </summary>
    static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Returns the index of the first dot whose "point" child is active, or -1 when none is lit or
    /// there are no dots.
    /// </summary>
    static int LitPoint()
    {
        Transform points = GameObject.Find(Points).transform;
        for (int i = 0; i < points.childCount; i++)
        {
            if (points.GetChild(i).Find("point").gameObject.activeSelf) return i;
        }
        return -1;
    }

    [Fact]
    public void SettingsShowTheUdidSwitchAndRememberMusicAndSoundAndReachThePlatform()
    {
        string data = GameRun.NewData();
        ToLobby(data);
        Click("GUI/Camera/UI_Center/menu");
        const string set = "GUI/Camera/UI_Set/content/";
        // A fresh player sees their own udid, and music starts switched on (1).
        Assert.Equal(PlayerInfoManager.Instance.PlayerInfo.Udid, Label(set + "top/udId"));
        Assert.Equal(1, Util.GetInt("musiceffect"));

        // Contact and rate each add one native request, and Requests keeps their order, so the
        // list assert below depends on this click order.
        Click(set + "middle/music/set_frame_offandon");
        Click(set + "middle/sound/set_frame_offandon");
        Click(set + "bottom/contact");
        Click(set + "bottom/rate");
        Assert.Null(GameObject.Find(set + "middle/music/set_bg_offandon"));
        Assert.Equal(new List<string> { "mail feedback@mail.example|suggest or bug|content", "rate" }, NativeBridge.Requests);
        Click(set + "top/button_close");
        Assert.Null(GameObject.Find("GUI/Camera/UI_Set"));

        // Restarting on the same data shows both switches were saved as 0, and switching music on
        // again saves 1 at once.
        ToLobby(data);
        Assert.Equal(0, Util.GetInt("musiceffect"));
        Assert.Equal(0, Util.GetInt("soundeffect"));
        Click("GUI/Camera/UI_Center/menu");
        Assert.Null(GameObject.Find(set + "middle/sound/set_bg_offandon"));
        Click(set + "middle/music/set_frame_offandon");
        Assert.Equal(1, Util.GetInt("musiceffect"));
        Assert.NotNull(GameObject.Find(set + "middle/music/set_bg_offandon"));
    }

    [Fact]
    public void BannerAdvancesAndRatingPaysOnceRemovesTheItemAndOffersTheStoreRating()
    {
        string data = GameRun.NewData();
        ToLobby(data);
        // A second Init keeps one dot per item.
        GameObject.Find(Points).transform.parent.GetComponent<SliderView>().Init(GameObject.Find("GUI/Camera/UI_Center/machines").GetComponent<OWTableView>()._uiPanel.depth);
        // One step lets the re-Init apply before the dots are counted; two items give two dots,
        // with the first lit.
        Engine.Step();
        Assert.Equal(2, GameObject.Find(Points).transform.childCount);
        Assert.Equal(0, LitPoint());
        // Five seconds later the banner has moved on to the second item.
        Engine.Run(5f);
        Assert.Equal(1, LitPoint());

        Click(Grid + "UI_Slider_RateUs(Clone)");
        const string rate = "GUI/Camera/UI_Rateus/content/";
        // Before any star is picked only the gray submit button is shown.
        Assert.NotNull(GameObject.Find(rate + "bottom/graysubmit"));
        Click(rate + "middle/graystars/graystar3");
        Assert.NotNull(GameObject.Find(rate + "middle/stars/star3"));
        Assert.Null(GameObject.Find(rate + "middle/stars/star4"));
        Click(rate + "bottom/submit");

        // A fresh player holds 15000 (see StartTests), so the rating reward is 5000, giving 20000.
        Assert.Equal(20000, PlayerInfoManager.Instance.PlayerInfo.Gold);
        Assert.Null(GameObject.Find("GUI/Camera/UI_Rateus"));
        Assert.Null(GameObject.Find(Grid + "UI_Slider_RateUs(Clone)"));
        Assert.Equal(0, GameObject.Find(Points).transform.childCount);
        // A three-star rating opens the agree prompt, and its ratenow button sends only the "rate"
        // request.
        Click("GUI/Camera/UI_Rateus_Agree/content/ratenow");
        Assert.Equal(new List<string> { "rate" }, NativeBridge.Requests);
        Assert.Null(GameObject.Find("GUI/Camera/UI_Rateus_Agree"));

        // After a restart the rating item stays gone and gold is not paid again; the store item
        // that remains opens the coin shop.
        ToLobby(data);
        Assert.Null(GameObject.Find(Grid + "UI_Slider_RateUs(Clone)"));
        Assert.Equal(20000, PlayerInfoManager.Instance.PlayerInfo.Gold);
        Click(Grid + "UI_Slider_Store(Clone)");
        Assert.NotNull(GameObject.Find("GUI/Camera/UI_Coinsshop"));
    }

    [Fact]
    public void LowRatingPaysWithoutTheStoreRating()
    {
        ToLobby(GameRun.NewData());
        Click(Grid + "UI_Slider_RateUs(Clone)");
        // Two stars still pay the same reward but open no agree prompt.
        Click("GUI/Camera/UI_Rateus/content/middle/graystars/graystar2");
        Click("GUI/Camera/UI_Rateus/content/bottom/submit");

        Assert.Equal(20000, PlayerInfoManager.Instance.PlayerInfo.Gold);
        Assert.Null(GameObject.Find("GUI/Camera/UI_Rateus_Agree"));
        Assert.Null(GameObject.Find(Grid + "UI_Slider_RateUs(Clone)"));
    }

    [Fact]
    public void DialogsShowTheirTextCoinsAndButtonsAndRunTheirCallbacks()
    {
        ToLobby(GameRun.NewData());
        int ok = 0, cancel = 0;
        // ok and cancel count callback calls. An OK dialog groups its coin text "5000" as "5,000"
        // and offers collect instead of ok.
        UIManager.Instance.ShowDialog("Congratulations! You are the [00fffc]1st[-] place", "5000", UIDialog.DialogType.OK, () => ok++, null);
        Engine.Run(1f);
        const string dialog = "GUI/Camera/UI_Dialog/content/";
        Assert.Equal("Congratulations! You are the [00fffc]1st[-] place", Label(dialog + "text"));
        Assert.Equal("5,000", Label(dialog + "coins"));
        Assert.Null(GameObject.Find(dialog + "ok"));
        Click(dialog + "collect");
        Assert.Equal(1, ok);
        Assert.Null(GameObject.Find("GUI/Camera/UI_Dialog"));

        // With empty coin text the coins label is absent, and cancel runs only the cancel
        // callback, leaving ok at 1.
        UIManager.Instance.ShowDialog("Leave now?", "", UIDialog.DialogType.Cancal_OK, () => ok++, () => cancel++);
        Engine.Run(1f);
        Assert.Null(GameObject.Find(dialog + "coins"));
        Click(dialog + "cancel");
        Assert.Equal(new[] { 1, 1 }, new[] { ok, cancel });
        Assert.Null(GameObject.Find("GUI/Camera/UI_Dialog"));

        // The common dialog's ok runs its callback, which brings ok to 2.
        UIManager.Instance.ShowCommonDialog("Please check your network and try again", () => ok++);
        Engine.Run(1f);
        Assert.Equal("Please check your network and try again", Label("GUI/Camera/UI_Common_Dialog/content/text"));
        Click("GUI/Camera/UI_Common_Dialog/content/ok");
        Assert.Equal(2, ok);
        Assert.Null(GameObject.Find("GUI/Camera/UI_Common_Dialog"));
    }

    [Fact]
    public void HelpAndFeedbackShownByNameCloseOnTheirButtons()
    {
        ToLobby(GameRun.NewData());
        // Both windows are opened by prefab name. Help's Texture ends at unit scale, and each
        // window closes through its own button or mask.
        UIManager.Instance.ShowUIOld("UI_Help", UIDepthType.Default);
        UIManager.Instance.ShowUIOld("UI_Feedback", UIDepthType.Default);
        Engine.Run(1f);
        Assert.Equal(Vector3.one, GameObject.Find("GUI/Camera/UI_Help/Texture").transform.localScale);
        Click("GUI/Camera/UI_Help/Texture/Close");
        Click("GUI/Camera/UI_Feedback/Mask");
        Assert.Null(GameObject.Find("GUI/Camera/UI_Help"));
        Assert.Null(GameObject.Find("GUI/Camera/UI_Feedback"));
    }
}
