/*
 * Serializable daily-mission data: DailyMissionInfo holds completeNeedNum, completeRewardCoin and
 * a list of DailyMissionItem entries, each with an id, a type, a requirement, a coin reward and a
 * description.
 */
using System.Collections.Generic;
using System;
namespace Data
{
    [Serializable]
    public class DailyMissionInfo
    {
        public int completeNeedNum;
        public int completeRewardCoin;
        public List<DailyMissionItem> itemList = new List<DailyMissionItem>();
    }
    [Serializable]
    public class DailyMissionItem
    {
        public int id;
        public DailyMissionType type;
        public int requireCondition;
        public int rewardCoin;
        public string description;
    }
}
