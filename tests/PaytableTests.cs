/*
 * Each test enters machines from the lobby and opens the help window. It then reads which paytable
 * page textures the window lists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A machine's "help": the paytable window shows the pages of the machine's own section.</summary>
public class PaytableTests
{
    const string Pages = "GUI/Camera/UI_Paytable/pages/view/grid";

    static void Click(string path)
    {
        GameObject.Find(path).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Engine.Run(1f);
    }

    static void Enter(int gate)
    {
        Click("GUI/Camera/UI_Center/machines/view/table/UI_Center_Cell_" + gate + "(Clone)/machine");
        // Entry is complete once the help button exists and no UIUpdate loading object remains.
        Assert.True(Engine.RunUntil(() => GameObject.Find("GUI/Camera/UI_Section/bottom/help") != null && Object.FindObjectsOfType<UIUpdate>().Length == 0, 30f), string.Join("\n", GameRun.Log));
    }

    static string[] ShownPages()
    {
        Click("GUI/Camera/UI_Section/bottom/help");
        // The help button is clicked, and the page names are those of each cell's main texture.
        return GameObject.Find(Pages).GetComponentsInChildren<UIPaytableCell>().Select(c => c.mTexImg.mainTexture.name).ToArray();
    }

    [Fact]
    public void HelpShowsTheSectionsPaytablePagesAndCloses()
    {
        GameRun.EnterLobby(GameRun.NewData());
        Enter(10);
        Assert.Equal(new[] { "paytable_checkpoint_10" }, ShownPages());
        Click("GUI/Camera/UI_Paytable/close");
        Assert.Null(GameObject.Find("GUI/Camera/UI_Paytable"));

        // Going back and entering another gate checks that the pages follow the new section, not
        // the first one.
        Click("GUI/Camera/UI_Section/top/back");
        Assert.True(Engine.RunUntil(() => GameObject.Find("GUI/Camera/UI_Center/coins") != null, 30f));
        Enter(3);
        Assert.Equal(new[] { "paytable_checkpoint_3" }, ShownPages());
    }
}
