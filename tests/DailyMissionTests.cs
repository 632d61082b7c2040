/*
 * Tests the daily missions in two ways. The first test drives the lobby through clicks and
 * simulated time: collecting the hourly bonus raises the mission toast, and the mission window
 * lists the missions and pays a collected one. The second test calls MyDailyMissionInfo directly
 * and checks progress per mission type, a single finish and a single payment, the day's total
 * reward, the tournament-rank rule and the reset after a day. Click sends OnClick and steps one
 * frame, so the handler's effects are visible on return. StartLobby starts the game from a save
 * string and waits until the first lobby machine cell exists.
 */
using Data;
using LuaFramework;
using UnityEngine;
using Xunit;

public class DailyMissionTests
{
    static void Click(string path)
    {
        GameObject.Find(path).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Engine.Step();
    }

    static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    static UICenter StartLobby(string data)
    {
        GameRun.Start(data);
        Assert.True(GameRun.RunToLobby());
        // The cell is created after the lobby opens, so RunUntil waits up to 30 simulated seconds
        // for it rather than asserting at once.
        Assert.True(Engine.RunUntil(() => GameObject.Find("GUI/Camera/UI_Center/machines/view/table/UI_Center_Cell_1(Clone)") != null, 30f));
        return GameObject.Find("GUI/Camera/UI_Center").GetComponent<UICenter>();
    }

    [Fact]
    public void HourlyBonusShowsTheToastAndTheWindowListsAndPaysMissions()
    {
        UICenter center = StartLobby(GameRun.NewData());
        PlayerInfo player = PlayerInfoManager.Instance.PlayerInfo;
        Assert.False(center._dailyMissionTip.activeSelf);

        Click("GUI/Camera/UI_Center/collect");
        Engine.Run(0.5f);
        Assert.Equal("Collect the hourly bonus", Label("GUI/Camera/UI_Daily_Mission_Pop/mission/description"));
        Assert.Equal("1/1", Label("GUI/Camera/UI_Daily_Mission_Pop/mission/bar/progress"));
        // The lobby shows three mission bars; only the first, the finished hourly-bonus mission,
        // is full.
        Assert.Equal(new[] { 1f, 0f, 0f }, center._spDailyMissionList.ConvertAll(s => s.fillAmount).ToArray());
        Assert.True(center._dailyMissionTip.activeSelf);
        // After 3 more seconds the toast has closed itself; by then gold reads 16000.
        Engine.Run(3f);
        Assert.Null(GameObject.Find("GUI/Camera/UI_Daily_Mission_Pop"));
        Assert.Equal(16000, player.Gold);

        Click("GUI/Camera/UI_Center/DailyMission");
        Engine.Run(1f);
        OWTableView table = GameObject.Find("GUI/Camera/UI_Daily_Mission/missions").GetComponent<OWTableView>();
        // Five missions are listed while none has been paid.
        Assert.Equal(5, table._cellList.Count);
        string first = "GUI/Camera/UI_Daily_Mission/missions/view/table/UI_Daily_Mission_Cell(Clone)/";
        Assert.Equal("1/1", Label(first + "bar/progress"));
        Assert.Equal("1,000", Label(first + "reward"));
        // Collecting the 1,000 reward takes gold from 16000 to 17000 and removes the cell, leaving
        // 4.
        Click(first + "collect");
        Engine.Run(1f);
        Assert.Equal(17000, player.Gold);
        Assert.Equal(4, table._cellList.Count);
        Assert.NotNull(GameObject.Find("GUI/Camera/UI_Daily_Mission/collectAll_grey"));

        Click("GUI/Camera/UI_Daily_Mission/close");
        Engine.Run(2f);
        Assert.Null(GameObject.Find("GUI/Camera/UI_Daily_Mission"));
        // Closing the window hides the lobby tip, and the coin label shows the new gold with
        // thousands separators.
        Assert.False(center._dailyMissionTip.activeSelf);
        Assert.Equal("17,000", center._labelCoin.text);
        Assert.Equal(17000, player.Gold);
    }

    [Fact]
    public void MissionsAdvanceByTypeFinishOncePayOnceAndResetOnANewDay()
    {
        string data = GameRun.NewData();
        StartLobby(data);
        PlayerInfo player = PlayerInfoManager.Instance.PlayerInfo;
        MyDailyMissionInfo info = player._missionInfo;
        MyDailyMissionItem spin = info._missionList.Find(m => m._id == 5);
        MyDailyMissionItem machines = info._missionList.Find(m => m._id == 3);
        long gold = player.Gold;

        // 49 spins leave the 50-spin mission one short, so no toast exists yet.
        for (int i = 0; i < 49; i++) info.UpdateDailyMission(DailyMissionType.Spin, 1);
        Assert.Equal("49/50", spin.GetLabelProgress());
        Assert.Null(GameObject.Find("GUI/Camera/UI_Daily_Mission_Pop"));
        info.UpdateDailyMission(DailyMissionType.Spin, 1);
        // The 51st spin does not move the label past 50/50.
        info.UpdateDailyMission(DailyMissionType.Spin, 1);
        Assert.True(spin._isFinish);
        Assert.Equal("50/50", spin.GetLabelProgress());
        Engine.Run(0.5f);
        Assert.Equal("Spin 50 times", Label("GUI/Camera/UI_Daily_Mission_Pop/mission/description"));

        info.UpdateDailyMission(DailyMissionType.PlayDifferentLevel, 1);
        // Reporting level 1 twice still gives 1/2; the value 2 then brings it to 2/2.
        info.UpdateDailyMission(DailyMissionType.PlayDifferentLevel, 1);
        Assert.Equal("1/2", machines.GetLabelProgress());
        info.UpdateDailyMission(DailyMissionType.PlayDifferentLevel, 2);
        Assert.True(machines._isFinish);
        // The spin mission and the machines mission are the two finished.
        Assert.Equal(2, info.GetFinishCount());

        // The day's reward waits for completeNeedNum (3) finished missions; an unfinished one pays nothing.
        info.GetTotalReward();
        // Mission 1 is unfinished, so gold is unchanged; mission 5 pays 2000 only once though
        // asked twice.
        info.GetMissionReward(1);
        Assert.Equal(gold, player.Gold);
        info.GetMissionReward(5);
        info.GetMissionReward(5);
        Assert.Equal(gold + 2000, player.Gold);

        // The big-win mission is the third finish, which makes IsFinish true.
        info.UpdateDailyMission(DailyMissionType.GetBigWin, 1);
        Assert.True(info.IsFinish);
        info.GetMissionRewardAll();
        info.GetMissionRewardAll();
        // Collect-all pays the 5000 still unpaid once, and the day's total then pays 20000 once:
        // gold + 2000 + 5000 + 20000 = gold + 27000.
        Assert.Equal(gold + 7000, player.Gold);
        Assert.True(info.IsRewardAvaliable());
        info.GetTotalReward();
        info.GetTotalReward();
        Assert.Equal(gold + 27000, player.Gold);
        Assert.False(info.IsRewardAvaliable());

        // A better (smaller) tournament rank replaces the stored one and finishes within the limit.
        var rank = new MyDailyMissionItem { _baseInfo = new DailyMissionItem { type = DailyMissionType.TournamentRank, requireCondition = 10 } };
        Assert.False(rank.UpdateMission(80));
        // 90 is worse than the stored 80, so it is ignored; 4 is within the limit of 10 and
        // finishes the mission.
        Assert.False(rank.UpdateMission(90));
        Assert.Equal(80, rank._curProgress);
        Assert.True(rank.UpdateMission(4));
        Assert.Equal("1/1", rank.GetLabelProgress());

        // Played yesterday: the next lobby resets the missions and its markers.
        info._timeTag = Util.GetTimeStamp() - 86400000L;
        // Saves the back-dated time tag, so the restarted game reads it.
        PlayerInfoManager.Instance.SaveData();
        UICenter center = StartLobby(data);
        // The restart builds a new player, so the mission info is read again.
        info = PlayerInfoManager.Instance.PlayerInfo._missionInfo;
        Assert.Equal(0, info.GetFinishCount());
        Assert.False(info._isGetReward);
        Assert.All(info._missionList, m => Assert.True(m._curProgress == 0 && !m._isGetReward && m._param1.Count == 0));
        Assert.Equal(new[] { 0f, 0f, 0f }, center._spDailyMissionList.ConvertAll(s => s.fillAmount).ToArray());
        Assert.False(center._dailyMissionTip.activeSelf);
    }
}
