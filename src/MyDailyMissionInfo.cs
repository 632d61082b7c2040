//每日任务(当前可用)

using System;
using System.Collections.Generic;
using Data;
using LuaFramework;
using LuaFramework.Manager;

/// <summary>
/// Saved daily-mission state for one player; _baseInfo is NonSerialized and stays null after
/// loading until Init runs, and IsFinish and GetTotalReward read it.
/// </summary>
[Serializable]
public class MyDailyMissionInfo
{
    //当天零点时间戳
    public long _timeTag;

    //任务列表
    public List<MyDailyMissionItem> _missionList = new List<MyDailyMissionItem>();

    //完整任务奖励是否领取
    public bool _isGetReward = false;
    
    //策划数据
    [NonSerialized]
    public DailyMissionInfo _baseInfo;

    /// <summary>
    /// Merges config into saved state by id: saved missions get their config reattached, config
    /// missions with no saved entry are appended, and saved missions whose id is gone stay without
    /// config. Example: saved ids 1,2 and config ids 2,3 give 2 reattached, 3 added, and 1 kept
    /// with a null _baseInfo. Calling it again adds no duplicates, because FindItem finds the
    /// earlier entries.
    /// </summary>
    public void Init(DailyMissionInfo baseInfo)
    {
        _baseInfo = baseInfo;
        foreach (DailyMissionItem baseMission in _baseInfo.itemList)
        {
            MyDailyMissionItem myMission = FindItem(baseMission.id);
            if (myMission != null)
            {//赋值配置数据
                myMission._baseInfo = baseMission;
            }
            else
            {
                myMission = new MyDailyMissionItem();
                myMission._baseInfo = baseMission;
                myMission._id = baseMission.id;
                _missionList.Add(myMission);
            }
        }
    }

    //查找任务
    private MyDailyMissionItem FindItem(int id)
    {
        // Linear search that returns the first mission with this id, or null when none matches.
        foreach (var info in _missionList)
        {
            if (info._id == id)
            {
                return info;
            }
        }
        return null;
    }

    //任务是否全部完成
    public bool IsFinish
    {
        // Compares against the config's required count, not the list size. With 3 finished and
        // completeNeedNum 3 this is true, and a required count of 0 makes it true at once.
        get { return GetFinishCount() >= _baseInfo.completeNeedNum; }
    }

    //获取完成任务的数量
    public int GetFinishCount()
    {
        int count = 0;
        foreach (var info in _missionList)
        {
            if (info._isFinish)
            {
                count++;
            }
        }
        return count;
    }

    //更新任务
    private MyDailyMissionItem UpdateMission(DailyMissionType type, int value = 0)
    {
        // Passes value to every mission of the given type and returns the last one whose
        // UpdateMission reported true, or null; missions without config are skipped. If two
        // missions finish on the same call, only the later one is returned.
        MyDailyMissionItem missionFinish = null;

        foreach (var info in _missionList)
        {
            if (info._baseInfo == null || info._baseInfo.type != type)
            {
                continue;
            }

            //如果完成了任务
            if (info.UpdateMission(value))
            {
                missionFinish = info;
            }
        }
        return missionFinish;
    }

    //获取排序后的任务列表
    public List<MyDailyMissionItem> GetSortList()
    {
        // Builds three groups in order: finished but unclaimed, unfinished, then finished and
        // claimed. Each mission lands in exactly one group and keeps its list order within that
        // group.
        List<MyDailyMissionItem> sortList = new List<MyDailyMissionItem>();
        //可领取的
        foreach (var info in _missionList)
        {
            if (info._isFinish && !info._isGetReward)
            {
                sortList.Add(info);
            }
        }
        //未领取的
        foreach (var info in _missionList)
        {
            if (!info._isFinish)
            {
                sortList.Add(info);
            }
        }
        //已完成领取的
        foreach (var info in _missionList)
        {
            if (info._isFinish && info._isGetReward)
            {
                sortList.Add(info);
            }
        }
        return sortList;
    }

    //得到任务内容
    public void GetMissionReward(int id)
    {
        MyDailyMissionItem mission = FindItem(id);
        // The claimed flag is checked and set before gold is added, so a second call for the same
        // id pays nothing.
        if (mission != null && mission._isFinish && !mission._isGetReward)
        {
            mission._isGetReward = true;

            ////增加奖励
            PlayerInfoManager.Instance.PlayerInfo.AddGold(mission._baseInfo.rewardCoin);            
        }
    }

    //一键领取所有的任务内容
    public void GetMissionRewardAll()
    {
        // Pays each finished, unclaimed mission once, skipping null entries and entries without
        // config.
        foreach (MyDailyMissionItem info in _missionList)
        {
            if (info != null && info._baseInfo != null && info._isFinish && !info._isGetReward)
            {
                info._isGetReward = true;

                ////增加奖励
                PlayerInfoManager.Instance.PlayerInfo.AddGold(info._baseInfo.rewardCoin);                
            }
        }
    }

    //得到全部任务的奖励
    public void GetTotalReward()
    {
        // Pays the completion reward once until the next reset; it is separate from the
        // per-mission rewards and does not require them to be claimed.
        if (IsFinish && !_isGetReward)
        {
            _isGetReward = true;

            ////增加奖励
            PlayerInfoManager.Instance.PlayerInfo.AddGold(_baseInfo.completeRewardCoin);            
        }
    }

    //每日任务重置
    public void CheckResetData()
    {
        // Only when Util.IsSameDay rejects the stored tag does this restamp the tag and clear
        // every mission's progress, finish and claim state along with the overall claim flag; data
        // is saved only in that case.
        if (!Util.IsSameDay(_timeTag))
        {
            //重置时间标签
            _timeTag = Util.GetTimeStamp();
            _isGetReward = false;
            //该日常所有任务完成度清零
            foreach (var info in _missionList)
            {
                info._curProgress = 0;
                info._isFinish = false;
                info._isGetReward = false;
                info._param1.Clear();
            }
            PlayerInfoManager.Instance.SaveData();
        }
    }

    //更新日常任务进度
    public void UpdateDailyMission(DailyMissionType type, int value)
    {
        // Progress is saved on every call, whether or not a mission finished; the popup and the
        // ui_mission_complete message happen only when UpdateMission returns a mission.
        MyDailyMissionItem mission = UpdateMission(type, value);

        if (mission != null)
        { //显示日常任务完成界面
            UIManager.Instance.ShowUIOld("UI_Daily_Mission_Pop", UIDepthType.Default, false, node => ((DailyMissionPopView)node.View).Init(mission), false);
            //完成红点显示
            AppFacade.Instance.SendMessageCommand("ui_mission_complete", null);
        }
        PlayerInfoManager.Instance.SaveData();
    }

    //奖励是否可领取
    public bool IsRewardAvaliable()
    {
        // True when any single mission is claimable or the overall reward is claimable; the
        // per-mission check runs first and returns early.
        foreach (var info in _missionList)
        {
            if (info._isFinish && !info._isGetReward)
            {
                return true;
            }
        }

        if (IsFinish && !_isGetReward)
        {
            return true;
        }
        return false;
    }
}
