/*
 * Tests the slot machines' features at two levels. FeatureRulesOnForcedStops calls
 * SlotMachine.GetResult with a given stop list, or with reel weights rigged by Stops, and checks
 * the current and next records. The other tests play whole rounds in the machine scene through the
 * PlayTests helpers, forcing stops, running simulated time, and checking gold, labels, windows and
 * reel motion. Gold is traced from the values the tests assert, such as 15000 - 100 after a losing
 * spin.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using LuaFramework.Manager;
using Slots;
using UnityEngine;
using Xunit;
using Record = Data.Record;

/// <summary>The machines' features: free spins, the bonus reel and dish, the pick bonus, respin and multi locks.</summary>
public class FeatureTests
{
    const string Ui = PlayTests.Ui;

    /// <summary>Every reel of the section stops on the given index (the engine draws it).</summary>
    static void Stops(Section s, params int[] stops)
    {
        // Gives weight 1 to the wanted index and 0 to every other, so the weighted draw can pick
        // only that stop. For example, stop 3 on a five-symbol reel gives [0,0,0,1,0]. Reels
        // beyond stops.Length keep their weights.
        for (int i = 0; i < stops.Length; i++)
        {
            Wheel w = s.wheels.wheelList[i];
            w.weightBase = w.symbolList.Select((x, k) => k == stops[i] ? 1 : 0).ToList();
        }
    }

    [Fact]
    public void FeatureRulesOnForcedStops()
    {
        PlayTests.ToLobby();
        // Free spins: three stars anywhere give 5, each spin uses one, a retrigger during them adds.
        SlotMachine free = PlayTests.Machine(10);
        Assert.Equal(0, free.GetResult(new List<int> { 7, 7, 1, 3, 5 }).nextRecord.freespinTimes);
        Record r = free.GetResult(new List<int> { 8, 7, 6, 1, 3 });
        // The triggering spin itself has 0 free spins; the 5 appear in the next record.
        Assert.Equal(new[] { 0, 5 }, new[] { r.currRecord.freespinTimes, r.nextRecord.freespinTimes });
        r = free.GetResult(new List<int> { 1, 3, 5, 1, 3 });
        // A spin made during free spins starts at 5 and leaves 4.
        Assert.Equal(new[] { 5, 4 }, new[] { r.currRecord.freespinTimes, r.nextRecord.freespinTimes });
        r = free.GetResult(new List<int> { 7, 7, 7, 7, 3 });
        // A retrigger uses up its own spin and adds 8: 4 - 1 + 8 = 11.
        Assert.Equal(4 - 1 + 8, r.nextRecord.freespinTimes);

        // The bonus reel rolls only on a paying board; its symbol gives the bonus type and multiplier.
        Section wheel = null;
        SlotMachine bonusReel = PlayTests.Machine(3, s => { wheel = s; Stops(s, 1, 3, 5, 2); });
        r = bonusReel.GetResult();
        Assert.False(r.currRecord.isBonus);
        // Only the first three reels are re-rigged; the fourth still stops on 2, as randomList[3]
        // confirms.
        Stops(wheel, 0, 0, 0);
        r = bonusReel.GetResult();
        Assert.Equal(2, r.currRecord.randomList[3]);
        Assert.True(r.currRecord.isBonus);
        Assert.Equal(BonusType.WHEEL, r.currRecord.bonusType);
        Assert.Equal(3, r.currRecord.bonusBet);
        Stops(wheel, 0, 0, 0, 6);
        r = bonusReel.GetResult();
        Assert.Equal(new object[] { BonusType.SELFROLL, 5, 60 }, new object[] { r.currRecord.bonusType, r.currRecord.bonusBet, r.currRecord.bonus.angel });

        // Pick: three chests on a line; the prize is drawn from the section's bonus table by weight.
        r = PlayTests.Machine(5, s => s.bonusWeight = new List<int> { 0, 0, 1, 0 }).GetResult(new List<int> { 10, 10, 10 });
        // The weights allow only the third prize, which gives value 10 at angle 180; the spin
        // itself pays nothing.
        Assert.Equal(new object[] { true, BonusType.PICK, 10, 180, 0L }, new object[] { r.currRecord.isBonus, r.currRecord.bonusType, r.currRecord.bonus.value, r.currRecord.bonus.angel, r.currRecord.totalPays });

        // Respin lock: the golden wild holds its reel for two respins while nothing pays; a pay frees it.
        Section respin = null;
        SlotMachine golden = PlayTests.Machine(7, s => { respin = s; Stops(s, 1, 0, 5); });
        r = golden.GetResult(new List<int> { 1, 7, 5 });
        Assert.Equal(2, r.nextRecord.freespinTimes);
        Assert.Equal(new List<int> { 1 }, r.nextRecord.lockIdList);
        // With no stop list, the rigged stops 1,0,5 are used, but the held reel keeps its 7, so
        // the board repeats.
        r = golden.GetResult();
        Assert.Equal(new List<int> { 1, 7, 5 }, r.currRecord.randomList);
        Assert.Equal(new[] { 2, 1 }, new[] { r.currRecord.freespinTimes, r.nextRecord.freespinTimes });
        Assert.Equal(new List<int> { 1 }, r.currRecord.lockIdList);
        Stops(respin, 0, 0, 0);
        r = golden.GetResult();
        // The middle reel is still held at 7 while the others stop on 0; this board pays, which
        // ends the respins.
        Assert.Equal(new List<int> { 0, 7, 0 }, r.currRecord.randomList);
        Assert.True(r.currRecord.totalPays > 0);
        Assert.Equal(0, r.nextRecord.freespinTimes);
        Assert.Empty(r.nextRecord.lockIdList);
        // A respin table of several symbols flashes each found one at its own reel, the rest -1.
        r = PlayTests.Machine(7, s => s.paytables.Add(new PayTable { compareType = CompareType.CONTAIN, valueType = Data.ValueType.RESPIN, symbolList = { 1, 2 }, payList = { 2 } })).GetResult(new List<int> { 0, 2, 1 });
        Assert.Equal(new[] { "0,2,-1", "-1,2,0" }, r.currRecord.hitInfoList.Select(h => string.Join(",", h.flashIcons)));

        // Multi lock: an ice wild on a line locks its reel; the locks grow while more land on the
        // line, are freed when none does, and cleared once every reel would be locked.
        Section ice = null;
        SlotMachine multi = PlayTests.Machine(6, s => { ice = s; Stops(s, 6, 0, 5); });
        r = multi.GetResult(new List<int> { 1, 7, 5 });
        Assert.Equal(new List<int> { 1 }, r.nextRecord.lockIdList);
        // Reel 1 is held at 7 and reel 0 stops on 6, so both are locked with those values.
        r = multi.GetResult();
        Assert.Equal(7, r.currRecord.randomList[1]);
        Assert.Equal(new List<int> { 0, 1 }, r.nextRecord.lockIdList);
        Assert.Equal(new List<int> { 6, 7 }, r.nextRecord.lockValList);
        // Reels 0 and 1 are held, but nothing new lands on the line, so the next record has no
        // locks.
        r = multi.GetResult();
        Assert.Equal(new List<int> { 0, 1 }, r.currRecord.lockIdList);
        Assert.Empty(r.nextRecord.lockIdList);
        multi.GetResult(new List<int> { 1, 7, 5 });
        multi.GetResult(new List<int> { 6, 7, 5 });
        Stops(ice, 0, 0, 8);
        // Starting from the locks built by the two boards above, stop 8 on the third reel leaves
        // the next lock list empty.
        Assert.Empty(multi.GetResult().nextRecord.lockIdList);
    }

    static long Gold
    {
        get { return PlayTests.Player.Gold; }
    }

    /// <summary>An angle in whole degrees, 0-359.</summary>
    static float Landed(float z)
    {
        // Rounds the angle, then wraps it twice so that negative angles land in range; for
        // example, -30.4 becomes -30, then 330.
        return ((int)System.Math.Round(z) % 360 + 360) % 360;
    }

    static bool Shown(string window)
    {
        return GameObject.Find("GUI/Camera/" + window) != null;
    }

    [Fact]
    public void FreeSpinsShowTheirBannerCountDownFreeOfChargeAndEndWithTheTotal()
    {
        PlayTests.ToLobby();
        PlayTests.Enter(10);
        PlayTests.Force(8, 7, 6, 1, 3);
        PlayTests.Press(Ui + "bottom/spin", 0.1f);
        Assert.True(Engine.RunUntil(() => Shown("UI_Freespin"), 10f));
        Assert.Equal("5", PlayTests.Label("GUI/Camera/UI_Freespin/Panel/freespin_letter_su"));
        Assert.EndsWith("[00f1f2]5[-]", PlayTests.Label(Ui + "bottom/scoreFree/freespin"));
        PlayTests.Click(Ui + "top/back");
        long gold = Gold;
        PlayTests.Force(1, 1, 1, 3, 5);
        var counts = new List<string>();
        Assert.True(Engine.RunUntil(() =>
        {
            string count = PlayTests.Label(Ui + "bottom/scoreFree/freespin");
            if (counts.Count == 0 || counts[counts.Count - 1] != count) counts.Add(count);
            return Shown("UI_FreespinOver");
        }, 40f));
        // Each label ends with the count, then "[-]"; for "[00f1f2]5[-]" (12 characters), index 8
        // is '5'. Each change of count is recorded once.
        Assert.Equal(new[] { "5", "4", "3", "2", "1", "0" }, counts.Select(c => c.Substring(c.Length - 4, 1)));
        // Five free spins each pay 80 and charge no bet.
        Assert.Equal(gold + 5 * 80, Gold);
        Engine.Run(3f);
        Assert.Equal("400", PlayTests.Label("GUI/Camera/UI_FreespinOver/content/bigwin_lightbox/number"));
        PlayTests.Click("GUI/Camera/UI_FreespinOver/mask");
        Engine.Run(1f);
        Assert.False(Shown("UI_FreespinOver"));
        PlayTests.Spin();
        // The next normal spin charges 100 and pays 80.
        Assert.Equal(gold + 5 * 80 - 100 + 80, Gold);
    }

    [Fact]
    public void TheBonusReelMultipliesTheWinAndItsDiamondRollsTheDishOntoTheRecordedPrize()
    {
        PlayTests.ToLobby();
        PlayTests.Enter(3);
        PlayTests.Force(0, 0, 0, 2);
        PlayTests.Spin();
        // One bet of 100 is charged, and the win 20 * 3 * 10 = 600 includes the bonus reel's
        // multiplier 3: 15000 - 100 + 600 = 15500.
        Assert.Equal(15000 - 100 + 20 * 3 * 10, Gold);

        PlayTests.Force(0, 0, 0, 6);
        PlayTests.Spin();
        // The diamond charges the bet but pays nothing until the big-win window is closed;
        // meanwhile the dish stops at 60 degrees.
        Assert.Equal(15500 - 100, Gold);
        Assert.True(Engine.RunUntil(() => Shown("UI_BigWin"), 20f));
        Assert.Equal(60f, Landed(GameObject.Find("reels3(Clone)/dish").transform.eulerAngles.z), 0);
        Engine.Run(3f);
        PlayTests.Click("GUI/Camera/UI_BigWin/mask");
        Engine.Run(1f);
        // 15400 + 1000 = 16400 once the window is dismissed.
        Assert.Equal(15400 + 20 * 5 * 10, Gold);

        PlayTests.Force(1, 3, 5, 1);
        PlayTests.Spin();
        Assert.Equal(16400 - 100, Gold);
    }

    [Fact]
    public void ThreeChestsStopAutoSpinAndOpenThePickWheelThatLandsOnTheDrawnPrizeAndPaysIt()
    {
        PlayTests.ToLobby();
        PlayTests.Enter(5);
        DataManager.Instance.GetSection().bonusWeight = new List<int> { 0, 1, 0, 0 };
        PlayTests.Force(10, 10, 10);
        PlayTests.Press(Ui + "bottom/spin", 1.5f);
        Assert.True(Engine.RunUntil(() => Shown("UI_Bonus"), 10f));
        const string Bonus = "GUI/Camera/UI_Bonus/";
        // The wheel's four labels show the prizes; the weights set above pick the second, 5.
        Assert.Equal(new[] { "2", "5", "10", "20" }, Enumerable.Range(0, 4).Select(i => PlayTests.Label(Bonus + "wheel/mLabelList[" + i + "]")));
        Engine.Run(5f);
        // Only the bet has been taken so far.
        Assert.Equal(15000 - 100, Gold);

        PlayTests.Click(Bonus + "spin");
        Transform wheel = GameObject.Find(Bonus + "wheel").transform;
        Engine.Run(3.5f);
        // After the spin button is pressed, the wheel stops within 3 degrees of 90.
        Assert.InRange(Landed(wheel.eulerAngles.z), 90 - 3, 90 + 3);
        Assert.True(Engine.RunUntil(() => !Shown("UI_Bonus"), 5f));
        Engine.Run(1f);
        // Prize 5 times 100 is paid once the window has closed: 14900 + 500.
        Assert.Equal(14900 + 5 * 100, Gold);

        PlayTests.Force(1, 3, 5);
        PlayTests.Spin();
        Assert.Equal(15400 - 100, Gold);
    }

    static WheelEntry Reel(string scene, int id)
    {
        return GameObject.Find(scene + "(Clone)/reel" + id).GetComponent<WheelEntry>();
    }

    /// <summary>Runs until the reels are idle for the given seconds; returns how many spins started and whether the held reel ever turned.</summary>
    static int SpinsUntilIdle(WheelEntry free, WheelEntry held, float idle, ref bool heldTurned)
    {
        int spins = 0;
        bool rolling = false;
        float still = 0f;
        Vector3 rest = held.transform.eulerAngles;
        // Counts each time the free reel moves from stopped to rolling. The still time grows by
        // Time.deltaTime while the reel is stopped and resets when it rolls, so the loop ends
        // after idle seconds with no motion. heldTurned records any change in the held reel's
        // angles.
        while (still < idle)
        {
            Engine.Step();
            if (!free.IsRoundOver && !rolling) spins++;
            rolling = !free.IsRoundOver;
            still = rolling ? 0f : still + Time.deltaTime;
            heldTurned |= held.transform.eulerAngles != rest;
        }
        return spins;
    }

    [Fact]
    public void TheGoldenWildHoldsItsReelForTheRecordedRespinsFreeOfCharge()
    {
        PlayTests.ToLobby();
        PlayTests.Enter(7);
        PlayTests.Force(1, 7, 5);
        PlayTests.Press(Ui + "bottom/spin", 0.1f);
        Assert.True(Engine.RunUntil(() => PlayTests.WheelMgr().IsOver, 10f));
        // Only the triggering spin's bet is taken.
        Assert.Equal(14900, Gold);
        PlayTests.Force(1, 0, 5);
        bool heldTurned = false;
        // Two respins start, the held reel never turns, and gold is unchanged, so the respins cost
        // nothing.
        Assert.Equal(2, SpinsUntilIdle(Reel("reels3", 0), Reel("reels3", 1), 3f, ref heldTurned));
        Assert.False(heldTurned);
        Assert.Equal(14900, Gold);
    }

    [Fact]
    public void IceWildsLockTheirReelsForTheNextPaidSpinAndTheLocksGrowWhileMoreLand()
    {
        PlayTests.ToLobby();
        PlayTests.Enter(6);
        PlayTests.Force(1, 7, 5);
        PlayTests.Spin();
        Assert.Equal(14900, Gold);
        // The lock effect appears on the light of reel 1 after the ice wild lands.
        Assert.NotNull(GameObject.Find("reels3(Clone)/light1/light_lock(Clone)"));
        PlayTests.Click(Ui + "bottom/add");
        Assert.Equal(100, PlayTests.Player._gateInfo.GetCurBet());

        var held = new List<string>();
        foreach (int first in new[] { 6, 1, 1 })
        {
            PlayTests.Force(first, 0, 2);
            PlayTests.Press(Ui + "bottom/spin", 0.1f);
            // Records which reels are already stopped just after the press: locked reels do not
            // start.
            held.Add(string.Join(",", Enumerable.Range(0, 3).Where(i => Reel("reels3", i).IsRoundOver)));
            bool heldTurned = false;
            Assert.Equal(1, SpinsUntilIdle(Reel("reels3", 2), Reel("reels3", 1), 1f, ref heldTurned));
            // The held reel turns exactly when the recorded list is empty.
            Assert.Equal(held[held.Count - 1] != "", !heldTurned);
        }
        Assert.Equal(new[] { "1", "0,1", "" }, held);
        // Three spins are charged 100 each: 14900 - 300.
        Assert.Equal(14900 - 300, Gold);
    }
}
