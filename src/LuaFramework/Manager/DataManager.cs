using System.Collections.Generic;
using Data;
using Tournament.Protocol;
using UnityEngine;

namespace LuaFramework.Manager
{
    /// <summary>
    /// The game's config tables, read from pkg_config as JSON, and the section being played.
    /// </summary>
    public class DataManager : AppView
    {
        public static DataManager Instance = null;

        private Main mMain;
        private Levels mLevels;
        private AllVipItem mVip;
        private AllGate mGate;
        private AllStoreItem mStore;
        private PigInfo mPig;
        private SignInfo mSign;
        private SliderInfo mSlider;
        private DailyMissionInfo mDailyMission;
        private FacebookBox mFacebookBox;
        private Effect mEffect;
        private Data.Tournament mTournament;
        private Section mSection;
        private List<MailInfo> mMailInfos = new List<MailInfo>();

        /// <summary>
        /// The idx of the gate being played.
        /// </summary>
        public int CurGateID { get; set; }

        void Awake()
        {
            Instance = this;
            RegisterMessage(this, new List<string> { NotiConst.NET_RES_TOTALMAIL });
        }

        /// <summary>
        /// The server's mail list replaces the one held; the lobby's mail tip follows it.
        /// </summary>
        public override void OnMessage(IMessage message)
        {
            mMailInfos = ((TotalMailResp)message.Body).mails;
            facade.SendMessageCommand(NotiConst.UI_Mail, string.Empty);
        }

        /// <summary>
        /// Reads every table of pkg_config; runs before the player is loaded.
        /// </summary>
        public void InitConfig()
        {
            mMain = Load<Main>(AppConst.CONFIG_NAME.CONFIG_MAIN);
            mLevels = Load<Levels>(AppConst.CONFIG_NAME.CONFIG_LEVEL);
            mVip = Load<AllVipItem>(AppConst.CONFIG_NAME.CONFIG_VIP);
            mGate = Load<AllGate>(AppConst.CONFIG_NAME.CONFIG_GATE);
            mStore = Load<AllStoreItem>(AppConst.CONFIG_NAME.CONFIG_STORE);
            mPig = Load<PigInfo>(AppConst.CONFIG_NAME.CONFIG_PIG);
            mSign = Load<SignInfo>(AppConst.CONFIG_NAME.CONFIG_SIGN);
            mSlider = Load<SliderInfo>(AppConst.CONFIG_NAME.CONFIG_SLIDER);
            mDailyMission = Load<DailyMissionInfo>(AppConst.CONFIG_NAME.CONFIG_DAILY_MISSION);
            mFacebookBox = Load<FacebookBox>(AppConst.CONFIG_NAME.CONFIG_FACEBOOK_BOX);
            mEffect = Load<Effect>(AppConst.CONFIG_NAME.CONFIG_EFFECT);
            mTournament = Load<Data.Tournament>(AppConst.CONFIG_NAME.CONFIG_TOURNAMENT);
        }

        T Load<T>(string configName)
        {
            return JsonUtility.FromJson<T>(ResMgr.LoadConfig(AppConst.RES_PKG_CONFIG, configName));
        }

        public Gate[] GateArray
        {
            get { return mGate.allGate.ToArray(); }
        }

        public VipItem[] VipItemArray
        {
            get { return mVip.allVipItem.ToArray(); }
        }

        public int GetVipCount()
        {
            return mVip.allVipItem.Count;
        }

        public List<StoreItem> StoreItemArray
        {
            get { return mStore.allStoreItem; }
        }

        /// <summary>
        /// The VIP level's row; null past the top level.
        /// </summary>
        public VipItem GetVipItem(int level)
        {
            return mVip.allVipItem.Find(item => item.level == level);
        }

        /// <summary>
        /// The experience that completes the level; the top level's past the end of the table.
        /// </summary>
        public long GetExpByLevel(int level)
        {
            Level row = mLevels.level.Find(item => item.idx == level);
            return row != null ? row.exp : mLevels.level[mLevels.level.Count - 1].exp;
        }

        /// <summary>
        /// The level's row; the top level's past the end of the table.
        /// </summary>
        public Level GetLevelByIdx(int idx)
        {
            Level row = mLevels.level.Find(item => item.idx == idx);
            return row ?? mLevels.level[mLevels.level.Count - 1];
        }

        /// <summary>
        /// The highest index of the section's bets that the player's level allows (its maxBet);
        /// 0 when even the first is above it.
        /// </summary>
        public int GetMaxBetInex()
        {
            long maxBet = GetLevelByIdx(PlayerInfoManager.Instance.PlayerInfo.Level).maxBet;
            int index = 0;
            for (int i = 0; i < mSection.bets.Count; i++)
            {
                if (mSection.bets[i] <= maxBet)
                {
                    index = i;
                }
            }
            return index;
        }

        /// <summary>
        /// Brings the current bet down to the nearest one the level allows.
        /// </summary>
        public void CalculateNearBet()
        {
            MyGateInfo gateInfo = PlayerInfoManager.Instance.PlayerInfo._gateInfo;
            if (gateInfo.CurBetIndex > GetMaxBetInex())
            {
                gateInfo.CurBetIndex = GetMaxBetInex();
            }
        }

        public List<RankReward> GetRankReward()
        {
            return mTournament.rank;
        }

        /// <summary>
        /// The share of the pool that the place wins; 0 outside the paid places.
        /// </summary>
        public float GetRatioByRank(int rank)
        {
            RankReward reward = mTournament.rank.Find(item => rank >= item.beginRank && rank <= item.endRank);
            return reward != null ? reward.ratio : 0f;
        }

        public List<MailInfo> GetMailInfos()
        {
            return mMailInfos;
        }

        public MailInfo GetMailInfoByIndex(int index)
        {
            return mMailInfos[index];
        }

        public void RemoveMailInfo(MailInfo mailInfo)
        {
            mMailInfos.Remove(mailInfo);
        }

        public int GetHourBonus()
        {
            return mMain.hourBonus;
        }

        public PigInfo GetPigInfo()
        {
            return mPig;
        }

        public SignInfo GetSignInfo()
        {
            return mSign;
        }

        public SliderInfo GetSliderInfo()
        {
            return mSlider;
        }

        public DailyMissionInfo GetDailyMissionInfo()
        {
            return mDailyMission;
        }

        public FacebookBox GetFacebookBox()
        {
            return mFacebookBox;
        }

        public Effect GetEffect()
        {
            return mEffect;
        }

        public List<BetLevel> GetBetLevels()
        {
            return mTournament.betLevels;
        }

        public Section GetSection()
        {
            return mSection;
        }

        /// <summary>
        /// Reads the current gate's section config from its bundle.
        /// </summary>
        public void InitSection(string abName)
        {
            Gate gate = System.Array.Find(GateArray, item => item.idx == CurGateID);
            mSection = JsonUtility.FromJson<Section>(ResMgr.LoadSectionConfig(abName, gate.res.section));
        }

        public float GetSpinGapTime()
        {
            return mSection.spinGapTime;
        }

        public float GetRespinTime()
        {
            return mSection.respinTime;
        }

        /// <summary>
        /// The section's bonus prizes by their angle on the wheel.
        /// </summary>
        public List<Bonus> GetSortBonusList()
        {
            List<Bonus> list = new List<Bonus>(mSection.bonus);
            list.Sort((a, b) => a.angel.CompareTo(b.angel));
            return list;
        }

        public int GetBonusSize()
        {
            return mSection.bonus.Count;
        }

        public Symbol GetSymbolByID(int id)
        {
            return mSection.symbols.Find(symbol => symbol.id == id);
        }

        public Wheel GetWheelByIndex(int index)
        {
            return mSection.wheels.wheelList[index];
        }

        public List<float> GetRollTime()
        {
            return mSection.rollTime;
        }

        /// <summary>
        /// One of the section's reel sounds, chosen at random for each spin.
        /// </summary>
        public string GetRunWheelMusic()
        {
            return mSection.runWheelMusic[Random.Range(0, mSection.runWheelMusic.Count)];
        }
    }
}
