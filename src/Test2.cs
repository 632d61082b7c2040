/*
 * Debug panel that lets daily mission progress be triggered without playing. Each OnGUI button
 * sends one DailyMissionManager.Update call into Lua through Util.CallMethod, passing a
 * DailyMissionType cast to int as the first argument. OnGUI draws the buttons every GUI event, and
 * a branch runs only on the event in which its button is clicked.
 */
using UnityEngine;
using LuaFramework;
using Data;

public class Test2 : MonoBehaviour {

    public UISprite sprite1;

    public UISprite sprite2;

    public UISprite sprite3;


    public Material default_mat;
    public Material mask1_mat;
    public Material mask2_mat;

    void OnGUI()
    {

        // Each button calls Lua Update(type, value). The second is a count, a machine number or a rank.
        if (GUILayout.Button("收集一次每日登录"))
        {
            // The cast to int sends the enum's explicit number (GetDailyBonus is 1) rather than
            // the enum value itself.
            Util.CallMethod("DailyMissionManager", "Update", (int)DailyMissionType.GetDailyBonus, 1);
        }

        if (GUILayout.Button("收集一次小时金币"))
        {
            Util.CallMethod("DailyMissionManager", "Update", (int)DailyMissionType.GetHourBonus, 1);
        }
        if (GUILayout.Button("玩老虎机1"))
        {
            // These four buttons send PlayDifferentLevel with machines 1 to 4, so a mission that
            // counts different machines sees four distinct values.
            Util.CallMethod("DailyMissionManager", "Update", (int)DailyMissionType.PlayDifferentLevel, 1);
        }
        if (GUILayout.Button("玩老虎机2"))
        {
            Util.CallMethod("DailyMissionManager", "Update", (int)DailyMissionType.PlayDifferentLevel, 2);
        }
        if (GUILayout.Button("玩老虎机3"))
        {
            Util.CallMethod("DailyMissionManager", "Update", (int)DailyMissionType.PlayDifferentLevel, 3);
        }
        if (GUILayout.Button("玩老虎机4"))
        {
            Util.CallMethod("DailyMissionManager", "Update", (int)DailyMissionType.PlayDifferentLevel, 4);
        }
        if (GUILayout.Button("获得一次BIG WIN"))
        {
            Util.CallMethod("DailyMissionManager", "Update", (int)DailyMissionType.GetBigWin, 1);
        }
        if (GUILayout.Button("Spin 50 次"))
        {
            // A single call reports 50 spins at once instead of 50 separate updates.
            Util.CallMethod("DailyMissionManager", "Update", (int)DailyMissionType.Spin, 50);
        }
        if (GUILayout.Button("进入锦标赛后50"))
        {
            // Rank 80 falls outside the top 50 and rank 10 inside it, matching the labels of these
            // two buttons.
            Util.CallMethod("DailyMissionManager", "Update", (int)DailyMissionType.TournamentRank, 80);
        }
        if (GUILayout.Button("进入锦标赛前50"))
        {
            Util.CallMethod("DailyMissionManager", "Update", (int)DailyMissionType.TournamentRank, 10);
        }
        if (GUILayout.Button("购买金币"))
        {
            Util.CallMethod("DailyMissionManager", "Update", (int)DailyMissionType.Buy, 1);
        }
    }
}
