using System.Linq;
using Data;
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;
using Xunit;

/// <summary>The slot statistics that RecordManager.Init runs on the current machine under AppConst.DebugRunRate.</summary>
public class StatisticsTests
{
    [Fact]
    public void RunRateAndStressReportTheReturnAndCountsOfAFixedMachine()
    {
        GameRun.EnterLobby(GameRun.NewData());
        GameObject.Find("GUI/Camera/UI_Center/machines/view/table/UI_Center_Cell_1(Clone)/machine").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Assert.True(Engine.RunUntil(() => GameObject.Find("GUI/Camera/UI_Section/bottom/spin") != null, 30f));
        // Every spin stops on cherries on the middle line only: 40 over 5 lines = 8 tenths of the bet.
        Section section = DataManager.Instance.GetSection();
        foreach (Wheel w in section.wheels.wheelList)
        {
            w.weightBase = w.symbolList.Select((s, k) => k == 0 ? 1 : 0).ToList();
        }
        section.paytables[4].payList[0] = 40;
        AppConst.DebugRunRate = true;
        try
        {
            // A second machine entered in the same session reports its own cases and players only.
            section.id = 18;
            AppFacade.Instance.GetManager<RecordManager>(ManagerName.Record).Init();
            GameRun.Log.Clear();
            section.id = 19;
            AppFacade.Instance.GetManager<RecordManager>(ManagerName.Record).Init();
        }
        finally
        {
            AppConst.DebugRunRate = false;
        }
        string[] reports = GameRun.Log.Where(l => l.Contains("关卡名：Classic Sevens")).ToArray();
        Assert.Equal(3, reports.Length);
        // GamePaytable: section 19's ten cases; RunRate: 200,000 paid spins, all paying 0.8.
        Assert.StartsWith("Log: 关卡名：Classic Sevens\n1===>8,8,8 :", reports[0]);
        Assert.EndsWith("\n10===>7,8,8 :48\n", reports[0]);
        Assert.Contains("赢钱次数：200000\n实际次数：200000\n赔  率：0.8\n赢钱概率(win>0)：1\n0.8 :200000==>>1==>>0.8==>>0.8==>>1==>>1\n", reports[1]);
        Assert.Contains("5 : 200000    countRate:1    payRate:0.8\n", reports[1]);
        // Stress: 60,000 coins lose 200 a spin, so each of the 100 players stops after 296 spins (240-299: bucket 4).
        Assert.Contains("人数：100\n4===>100 percent:1  SumCount:100  SumPercent:1\n最低次数：296\n最高次数：296\n", reports[2]);
    }

    [Fact]
    public void RunRateReportsTheBonusReturn()
    {
        PlayTests.ToLobby();
        PlayTests.Enter(3);
        // Every spin pays 20 tenths on the line and the bonus reel triples it: 6 bets a spin.
        PlayTests.Force(0, 0, 0, 2);
        GameRunRate.RunRate(DataManager.Instance.GetSection(), AppFacade.Instance.GetManager<RecordManager>(ManagerName.Record));
        Assert.Contains(GameRun.Log, l => l.Contains("\nbonus:     200000   1        6\n"));
    }
}
