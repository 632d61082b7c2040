using UnityEngine;

namespace Data {
    //排行榜奖项
    [System.Serializable]
    public class RankReward
    {
        //起始名次
        public int beginRank;
        //终止名次
        public int endRank;
        //奖励系数
        public float ratio;
    }
}
