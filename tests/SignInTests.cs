/*
 * Tests the login choice, the social connect and the daily sign-in, each on a fresh data folder
 * with an optional saved player. Windows are found under GUI/Camera. Ui returns null for absent or
 * inactive objects, so a null result stands for a closed window. Checks cover the reward labels,
 * in-memory gold and the saved player file.
 */
using System;
using System.IO;
using LuaFramework;
using UnityEngine;
using Xunit;

/// <summary>
/// The login choice, Facebook connect and the daily sign-in, driven as the host does; the saved
/// player is written before a start where a case needs one.
/// </summary>
public class SignInTests
{
    static PlayerInfo Player
    {
        get { return PlayerInfoManager.Instance.PlayerInfo; }
    }

    static GameObject Ui(string path)
    {
        return GameObject.Find("GUI/Camera/" + path);
    }

    /// <summary>
    /// Unlike the popup helpers this doesn't advance the engine; callers wait with RunUntil.
    /// </summary>
    static void Click(string path)
    {
        Ui(path).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    static string Text(string path)
    {
        return Ui(path).GetComponent<UILabel>().text;
    }

    /// <summary>Starts on data (with saved as PlayerInfo.json) and runs until the window at path shows.</summary>
    static bool StartUntil(string saved, string path)
    {
        string data = GameRun.NewData();
        if (saved != null) File.WriteAllText(Path.Combine(data, "PlayerInfo.json"), saved);
        GameRun.Start(data);
        // False means either the lobby wasn't reached or the window didn't appear within 20
        // seconds. The Theory below relies on this to mean no sign-in was offered.
        return GameRun.RunToLobby() && Engine.RunUntil(() => Ui(path) != null, 20f);
    }

    [Fact]
    public void GuestGetsDayOneTimesTheVipBonusAndCollectAddsAndSaves()
    {
        // VIP level 3 shows a 150% bonus: day one's 1000 times 1.5 gives 1500.
        Assert.True(StartUntil("{\"_vipLevel\":3}", "UILogin"), string.Join("\n", GameRun.Log));
        Click("UILogin/content/guest_btn");

        Assert.True(Engine.RunUntil(() => Ui("UI_Sign/sign/button/collect_btn") != null, 10f));
        Assert.Null(Ui("UILogin"));
        Assert.Equal("1,000", Text("UI_Sign/sign/reward/bonus/Label"));
        Assert.Equal("150%", Text("UI_Sign/sign/reward/vipbonus/Label"));
        Assert.Equal("1,500", Text("UI_Sign/sign/reward/total/Label"));
        GameObject collect = Ui("UI_Sign/sign/button/collect_btn");
        // Clicking collect twice still pays once: 15000 + 1500 = 16500, saved to disk, and
        // SignTimes moves to 2.
        collect.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        collect.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);

        Assert.True(Engine.RunUntil(() => Ui("UI_Sign") == null, 5f));
        Assert.Equal(16500, Player.Gold);
        Assert.Contains("\"_gold\":16500", File.ReadAllText(Util.PlayerDataPath));
        Assert.True(Util.IsSameDay(Player.mSignInfo.LastLoginTime));
        Assert.Equal(2, Player.mSignInfo.SignTimes);
    }

    [Fact]
    public void ARewardBelowThirtyCoinsCountsUpAndIsCollected()
    {
        Assert.True(StartUntil(null, "UILogin"), string.Join("\n", GameRun.Log));
        // Day one's reward is lowered to 20 before the guest click; the total reaches "20" and
        // gold 15020.
        Player.mSignInfo.mSignInfo.rewardList[0] = 20;
        Click("UILogin/content/guest_btn");

        Assert.True(Engine.RunUntil(() => Ui("UI_Sign/sign/button/collect_btn") != null, 10f));
        Assert.Equal("20", Text("UI_Sign/sign/reward/total/Label"));
        Click("UI_Sign/sign/button/collect_btn");
        Assert.True(Engine.RunUntil(() => Ui("UI_Sign") == null, 5f));
        Assert.Equal(15020, Player.Gold);
    }

    [Theory]
    [InlineData(0, null)]
    [InlineData(1, "2,000")]
    [InlineData(3, "1,000")]
    public void SignInShowsNothingTheSameDayTheNextRewardAfterYesterdayAndDayOneAfterThat(int daysAgo, string reward)
    {
        // Takes the current time minus daysAgo whole days in milliseconds. The saved player is
        // logged in and already rewarded, so no login window shows. 0 days offers no sign-in; 1
        // day after two sign-ins shows "2,000"; 3 days goes back to day one's "1,000".
        long last = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - daysAgo * 86400000L;
        string saved = "{\"_isLogin\":true,\"mIsRewardFacebook\":true,\"mSignInfo\":{\"mLastLoginTime\":" + last + ",\"mSignTimes\":2}}";

        Assert.Equal(reward != null, StartUntil(saved, "UI_Sign/sign/button/collect_btn"));
        Assert.Null(Ui("UILogin"));
        if (reward != null) Assert.Equal(reward, Text("UI_Sign/sign/reward/bonus/Label"));
    }

    [Fact]
    public void FacebookChoiceSignsInOnceWithTheBonusAndTheSignInFollows()
    {
        Assert.True(StartUntil(null, "UILogin"), string.Join("\n", GameRun.Log));
        Assert.Equal("Extra free 10000 coins", Text("UILogin/content/reward"));
        // The social choice adds the advertised 10000: 15000 + 10000 = 25000. It also stores the
        // id and relabels the lobby button.
        Click("UILogin/content/facebook_btn");

        Assert.True(Engine.RunUntil(() => Ui("UI_Sign") != null, 10f));
        Assert.Null(Ui("UILogin"));
        Assert.True(Player.IsLogin);
        Assert.StartsWith("10", Player._gateInfo.FacebookID);
        Assert.Equal(25000, Player.Gold);
        Assert.Equal("FRIENDS", Text("UI_Center/facebook/label"));
        Assert.Equal("lobby_friends", Ui("UI_Center/facebook").GetComponent<UISprite>().spriteName);
        Assert.Contains("\"mFacebookID\":\"" + Player._gateInfo.FacebookID + "\"", File.ReadAllText(Util.PlayerDataPath));

        // Clicking the relabelled button again pays nothing more and opens no sign-in window.
        Click("UI_Center/facebook");
        Engine.Run(1f);
        Assert.Equal(25000, Player.Gold);
        Assert.DoesNotContain(GameRun.Log, line => line.Contains("UI_Sign"));
    }
}
