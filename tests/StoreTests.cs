/*
 * Drives the lobby's coin store, VIP screen and piggy bank by clicking scene paths, then checks
 * label texts and PlayerInfo values. Each test starts a fresh game through ToLobby; Click sends
 * OnClick and runs the engine so popups open or close before the next assertion. NativeBridge.Paid
 * decides whether a buy or a pig break succeeds, and tests that leave it unset see the failure
 * path. Heard records facade message names so a test can see which store result was sent.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Coin store, purchase results, VIP table and level-up, piggy bank.</summary>
public class StoreTests
{
    const string Store = "GUI/Camera/UI_Coinsshop/content/";
    const string Pig = "GUI/Camera/UI_Piggybank/Panel/pigtween/";

    static PlayerInfo Player
    {
        get { return PlayerInfoManager.Instance.PlayerInfo; }
    }

    static void ToLobby()
    {
        GameRun.Start(GameRun.NewData());
        Assert.True(GameRun.RunToLobby());
        // Waits up to 30 seconds for the pig button's listener, so later lobby clicks reach a
        // handler.
        Assert.True(Engine.RunUntil(() => GameObject.Find("GUI/Camera/UI_Center/pig")?.GetComponent<UIEventListener>() != null, 30f));
    }

    static void Click(string path, float seconds = 1f)
    {
        // GameObject.Find sees only active objects, so a hidden panel fails here with its path in
        // the message.
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "no active " + path);
        // DontRequireReceiver means a target without an OnClick handler is silently ignored; the
        // following engine run lets tweens and popups settle.
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Engine.Run(seconds);
    }

    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    /// <summary>Buys the store's first (dearest) item and closes the finish popup; returns its coins label.</summary>
    static string BuyDearest()
    {
        // Opens the store, selects item 0, buys it and expects the store to close and the finish
        // popup to show the coins granted.
        Click("GUI/Camera/UI_Center/buy");
        Click(Store + "_itemList[0]/_btnBg");
        Click(Store + "buy", 2f);
        Assert.False(Shown(Store));
        string coins = Text("GUI/Camera/UI_Coinsshop_Complete/content/coins");
        Click("GUI/Camera/UI_Coinsshop_Complete/content/ok");
        Assert.False(Shown("GUI/Camera/UI_Coinsshop_Complete"));
        return coins;
    }

    /// <summary>
    /// A view that only appends the name of each message it is registered for.
    /// </summary>
    sealed class Heard : IView
    {
        public readonly List<string> Names = new List<string>();

        public void OnMessage(IMessage message)
        {
            Names.Add(message.Name);
        }
    }

    [Fact]
    public void StoreListsItemsDearestFirstPreviewsVipProgressAndAnUnpaidBuyChangesNothing()
    {
        ToLobby();
        Click("GUI/Camera/UI_Center/buy");

        // Item 0 costs 49.99 and gives 750,000 base coins; the 100% first-purchase bonus doubles
        // that to 1,500,000 total.
        Assert.Equal("49.99", Text(Store + "_itemList[0]/_labelPrice"));
        Assert.Equal("750,000", Text(Store + "_itemList[0]/_labelBaseGold"));
        Assert.Equal("FIRST BONUS", Text(Store + "_itemList[0]/_labelAddType"));
        Assert.Equal("100%", Text(Store + "_itemList[0]/_labelAddPercent"));
        Assert.Equal("+50", Text(Store + "_itemList[0]/_labelVipPoint"));
        Assert.Equal("1,500,000", Text(Store + "_itemList[0]/_labelTotalGold"));
        Assert.Equal("0.99", Text(Store + "_itemList[4]/_labelPrice"));
        // Item 2 is preselected, and the progress bar previews its points (10) on top of the
        // player's 0.
        Assert.True(Shown(Store + "_itemList[2]/_signSelect"));
        Assert.Equal("10", Text(Store + "progress/value"));

        // Selecting item 0 moves the mark and previews its +50 points against the 100 needed for
        // Silver.
        Click(Store + "_itemList[0]/_btnBg", 2f);
        Assert.True(Shown(Store + "_itemList[0]/_signSelect"));
        Assert.False(Shown(Store + "_itemList[2]/_signSelect"));
        Assert.Equal("50", Text(Store + "progress/value"));
        Assert.Equal("/100", Text(Store + "progress/max"));
        Assert.Equal("Silver", Text(Store + "next"));

        var heard = new Heard();
        // Registered after the store opens, so only the result of the next buy is heard.
        AppFacade.Instance.Controller.RegisterViewCommand(heard, new[] { "store_buy_success", "store_buy_failed" });
        Click(Store + "buy", 2f);
        Assert.Equal(new[] { "store_buy_failed" }, heard.Names);
        Assert.True(Shown(Store));
        // A failed buy leaves gold at the starting 15000, no VIP points and the first bonus still
        // unused.
        Assert.Equal(15000, Player.Gold);
        Assert.Equal(0, Player.VipPoint);
        Assert.False(Player.AlreadyBuy);
    }

    [Fact]
    public void PaidBuysAddTheFirstBonusThenTheVipBonusAndShowTheFinishAndLevelUpPopups()
    {
        ToLobby();
        NativeBridge.Paid = true;

        // First buy: 750,000 doubled by the first bonus; 50 points stay under the 100 threshold,
        // so no level-up popup.
        Assert.Equal("1500000", BuyDearest());
        Assert.Equal(15000 + 1500000, Player.Gold);
        Assert.Equal(50, Player.VipPoint);
        Assert.False(Shown("GUI/Camera/UI_Vip_LevelUp"));

        // Second buy: no first bonus, so 750,000; the points reach 100, raising level 2 with 0
        // carried and showing its +10%.
        Assert.Equal("750000", BuyDearest());
        Assert.Equal(15000 + 1500000 + 750000, Player.Gold);
        Assert.Equal(2, Player.VipLevel);
        Assert.Equal(0, Player.VipPoint);
        Assert.Equal("vip_2", GameObject.Find("GUI/Camera/UI_Vip_LevelUp/content/icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("+10%", Text("GUI/Camera/UI_Vip_LevelUp/content/coins"));
        Click("GUI/Camera/UI_Vip_LevelUp/content/ok");
        Assert.False(Shown("GUI/Camera/UI_Vip_LevelUp"));

        Click("GUI/Camera/UI_Center/buy");
        Assert.Equal("VIP BONUS", Text(Store + "_itemList[0]/_labelAddType"));
        // At level 2 the dearest item shows the VIP bonus, 750,000 × 1.1 = 825,000.
        Assert.Equal("825,000", Text(Store + "_itemList[0]/_labelTotalGold"));
        Assert.Equal("825000", BuyDearest());
        Assert.Equal(15000 + 1500000 + 750000 + 825000, Player.Gold);
    }

    [Fact]
    public void VipTableShowsCurrentAndNextLevelProgressAndARowPerLevel()
    {
        ToLobby();
        bool up = false;
        // 120 points from level 1: 100 buy Silver, leaving 20 toward Gold's 500, so the slider
        // reads 20/500 = 0.04.
        Player.AddVipPoint(120, ref up);
        Click("GUI/Camera/UI_Center/Vip");

        const string Vip = "GUI/Camera/UI_Vip/content/";
        Assert.Equal("YOUR STATUS:Silver", Text(Vip + "middle/vip_left_lable/Label2"));
        Assert.Equal("NEXT STATUS:Gold", Text(Vip + "middle/vip_right_lable/Label2"));
        Assert.Equal("20/500", Text(Vip + "middle/vip_middle_level/Label1"));
        Assert.Equal(0.04f, GameObject.Find(Vip + "middle/vip_middle_level").GetComponent<UISlider>().value, 3);
        Assert.Equal("vip_3", GameObject.Find(Vip + "middle/vipstatus_next/vip_next").GetComponent<UISprite>().spriteName);
        Assert.True(Shown(Vip + "bottom/vip_2/vip_bg"));
        Assert.False(Shown(Vip + "bottom/vip_1/vip_bg"));
        Assert.Equal("2,000", Text(Vip + "bottom/vip_4/Label1"));
        Assert.Equal("200%", Text(Vip + "bottom/vip_4/Label2"));

        Click(Vip + "top/button_close");
        Assert.False(Shown("GUI/Camera/UI_Vip"));
    }

    [Fact]
    public void PigShowsItsSavedGoldAnUnpaidBreakKeepsItAPaidBreakPaysItWithVipPoints()
    {
        ToLobby();
        // Spending 10000 adds 5% (500) to the pig's starting 15000, giving 15,500; gold drops to
        // 5000.
        Player.UseGold(10000);
        Click("GUI/Camera/UI_Center/pig");
        Assert.Equal("15,500", Text(Pig + "saved/Label"));
        Assert.False(Shown(Pig + "vipponits/maxcapacity"));

        // Without a paid result the break keeps the panel and the saved gold.
        Click(Pig + "break/breaknow_btn");
        Assert.True(Shown(Pig + "saved"));
        Assert.Equal(15500, Player.mPigInfo.PigGold);

        NativeBridge.Paid = true;
        Click(Pig + "break/breaknow_btn");
        Assert.False(Shown(Pig + "saved"));
        // A paid break hides the saved label; four taps on the pig play it through until the close
        // button appears.
        for (int i = 0; i < 4; i++) Click(Pig + "pig_animation/pig_static", 0.2f);
        Assert.True(Engine.RunUntil(() => Shown(Pig + "close_btn"), 5f));
        Click(Pig + "close_btn");

        Assert.False(Shown("GUI/Camera/UI_Piggybank"));
        Assert.Equal("15500", Text("GUI/Camera/UI_Coinsshop_Complete/content/coins"));
        Assert.Equal("+30 vip points", Text("GUI/Camera/UI_Coinsshop_Complete/content/vip"));
        // The 15500 saved goes to the player's 5000, 30 VIP points are added, and the pig is reset
        // to 15000.
        Assert.Equal(5000 + 15500, Player.Gold);
        Assert.Equal(30, Player.VipPoint);
        Assert.Equal(15000, Player.mPigInfo.PigGold);
    }

    [Fact]
    public void StoreClosedRightAfterASelectAndPigTappedBeforeItsFramesLoadRaiseNothing()
    {
        ToLobby();
        Click("GUI/Camera/UI_Center/buy");
        // Closes the store only 0.1 seconds after a select, and below sends the pig clicks without
        // running frames between them; any logged exception fails the test.
        Click(Store + "_itemList[0]/_btnBg", 0.1f);
        Click(Store + "close");
        Assert.False(Shown(Store));

        NativeBridge.Paid = true;
        Click("GUI/Camera/UI_Center/pig");
        GameObject.Find(Pig + "break/breaknow_btn").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Assert.True(Engine.RunUntil(() => !Shown(Pig + "saved"), 5f));
        for (int i = 0; i < 4; i++) GameObject.Find(Pig + "pig_animation/pig_static").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Assert.True(Engine.RunUntil(() => Shown(Pig + "close_btn"), 5f));
        Assert.DoesNotContain(GameRun.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void VipPointsRaiseOneLevelPerCallAndCarryTheRest()
    {
        ToLobby();
        bool up = false;
        // 650 points raise only one level per call: 100 buy level 2, leaving 550 even though that
        // exceeds the next 500.
        Player.AddVipPoint(650, ref up);
        Assert.True(up);
        Assert.Equal(2, Player.VipLevel);
        Assert.Equal(550, Player.VipPoint);

        // A call with 0 points still applies the carried 550, reaching level 3 with 50 left.
        Player.AddVipPoint(0, ref up);
        Assert.True(up);
        Assert.Equal(3, Player.VipLevel);
        Assert.Equal(50, Player.VipPoint);

        Player.AddVipPoint(5000, ref up);
        // After 5000 lifts level 3 to 4 with 3050 left, a +1 call raises nothing; up is rewritten
        // to false on each call, not only set true.
        Player.AddVipPoint(1, ref up);
        Assert.False(up);
        Assert.Equal(4, Player.VipLevel);
        Assert.Equal(3051, Player.VipPoint);
    }

    [Fact]
    public void PigFillsByItsPercentUpToTheLimitAndEachBreakLowersThePercentToTheLast()
    {
        ToLobby();
        MyPigInfo pig = Player.mPigInfo;
        // 5% of 1000 adds 50 to the starting 15000.
        Player.UseGold(1000);
        Assert.Equal(15050, pig.PigGold);

        for (int i = 1; i <= 3; i++)
        {
            // AddGold(0, 0) resets the pig to 15000, as a break does, and lowers its percent: 4%
            // (40) after the first, then 3% (30) after each later one.
            pig.AddGold(0, 0);
            Assert.Equal(15000, pig.PigGold);
            Player.UseGold(1000);
            Assert.Equal(15000 + (i == 1 ? 40 : 30), pig.PigGold);
        }

        // One huge spend fills the pig to its 3,000,000 limit; later spends add nothing and the
        // panel shows the max-capacity sign.
        Player.UseGold(1000000000);
        Assert.True(pig.IsGoldLimit);
        Assert.Equal(3000000, pig.PigGold);
        Player.UseGold(1000);
        Assert.Equal(3000000, pig.PigGold);
        Click("GUI/Camera/UI_Center/pig");
        Assert.True(Shown(Pig + "vipponits/maxcapacity"));
    }
}
