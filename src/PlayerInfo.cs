/*
 * Holds the saved player state: currency, experience and level, VIP progress, settings flags, and
 * the nested mission, gate, piggy-bank, sign-in and slider records. Most methods that change state
 * save at once through PlayerInfoManager. After loading, Init must run to link each nested record
 * to its static configuration from DataManager, because those links are not serialized.
 */
using Data;
using LuaFramework;
using UnityEngine;
using LuaFramework.Manager;

[System.Serializable]
public class PlayerInfo
{
    [SerializeField] private long _exp = 0;
    [SerializeField] private long _vipPoint = 0;
    [SerializeField] private long _lastHoursTime = 0;
    [SerializeField] private bool _alreadyBuy = false;

    [SerializeField] private string _udid = string.Empty;
    [SerializeField] private long _gold = 15000;
    [SerializeField] private int _level = 1;
    [SerializeField] private int _vipLevel = 1;
    public bool _isLogin = false;

    private bool mIsInSection = false;
    [SerializeField] private bool mIsRewardFacebook = false;
    private bool mIsGuest = false;

    public string Udid
    {
        get
        {
            // Generated on the first read while empty, then kept in the serialized field.
            if (_udid.Equals(string.Empty))
            {
                _udid = Util.GenerateUuid(15);
            }
            return _udid;
        }
    }

    public long Gold
    {
        get { return this._gold; }
    }

    public int Level
    {
        get { return this._level; }
    }

    public long Exp
    {
        get { return this._exp; }
    }

    public int VipLevel
    {
        get { return this._vipLevel; }
    }

    public long VipPoint
    {
        get { return this._vipPoint; }
    }

    public long LastHoursTime
    {
        get { return this._lastHoursTime; }
    }

    public bool AlreadyBuy
    {
        get { return this._alreadyBuy; }
    }

    public bool IsLogin
    {
        get { return _isLogin; }
        set { _isLogin = value; }
    }

    [SerializeField]
    public MyDailyMissionInfo _missionInfo = new MyDailyMissionInfo();
    [SerializeField]
    public MyGateInfo _gateInfo = new MyGateInfo();
    [SerializeField] private bool mSoundOn = true;
    [SerializeField]
    public MyPigInfo mPigInfo = new MyPigInfo();
    public bool SoundOn
    {
        get { return mSoundOn; }
        set { mSoundOn = value; PlayerInfoManager.Instance.SaveData(); }
    }
    [SerializeField]
    public MySignInfo mSignInfo = new MySignInfo();
    [SerializeField] private bool mMusicOn = true;
    public bool IsInSection
    {
        get { return mIsInSection; }
        set { mIsInSection = value; }
    }

    [SerializeField]
    public MySliderInfo mSliderInfo = new MySliderInfo();

    public bool MusicOn
    {
        get { return mMusicOn; }
        set { mMusicOn = value; PlayerInfoManager.Instance.SaveData(); }
    }

    public bool IsRewardFacebook
    {
        get { return mIsRewardFacebook; }
        set { mIsRewardFacebook = value; }
    }
    public bool IsGuest
    {
        get { return mIsGuest; }
        set { mIsGuest = value; }
    }

    /// <summary>
    /// Runs after creation or loading, and also rebuilds the gate and slider lists from
    /// configuration.
    /// </summary>
    public void Init()
    {
        this._missionInfo.Init(DataManager.Instance.GetDailyMissionInfo());
        this._gateInfo.Init(DataManager.Instance.GateArray);
        this.mPigInfo.Init(DataManager.Instance.GetPigInfo());
        this.mSignInfo.Init(DataManager.Instance.GetSignInfo());
        this.mSliderInfo.Init(DataManager.Instance.GetSliderInfo());
    }

    public void AddGold(long value)
    {
        this._gold += value;

        PlayerInfoManager.Instance.SaveData();
    }

    /// <summary>
    /// The same spent amount is fed into the piggy bank before saving, and then the "gold" message
    /// is sent.
    /// </summary>
    public void UseGold(long value)
    {
        this._gold -= value;
        this.mPigInfo.AddPigGold(value);
        PlayerInfoManager.Instance.SaveData();
        AppFacade.Instance.SendMessageCommand("gold", string.Empty);
    }

    public bool AddExp(long value)
    {
        bool isLevelUp = false;

        this._exp += value;
        // Can raise several levels at once and keeps the remainder. If level 1 needs 100 and level
        // 2 needs 200, adding 350 from 0 ends at level 3 with 50.
        CheckExpToLevel(ref this._exp, ref this._level, ref isLevelUp);

        PlayerInfoManager.Instance.SaveData();

        return isLevelUp;
    }

    /// <summary>
    /// Recurses while exp still covers the requirement of the current level.
    /// </summary>
    private void CheckExpToLevel(ref long exp, ref int level, ref bool isLevelUp)
    {
        long UpgradeExp = DataManager.Instance.GetExpByLevel(level);

        if (exp >= UpgradeExp)
        {
            exp -= UpgradeExp;
            level += 1;
            isLevelUp = true;

            CheckExpToLevel(ref exp, ref level, ref isLevelUp);
        }
    }

    public void AddVipPoint(long value, ref bool isVipUp)
    {
        this._vipPoint += value;

        isVipUp = false;

        // Raises at most one VIP level per call, paid with the next level's point cost, and
        // leftover points carry over. When no item comes back for the next level, the level stays
        // the same.
        VipItem vipItem = DataManager.Instance.GetVipItem(this._vipLevel + 1);

        if (vipItem != null && this._vipPoint >= vipItem.vipPoint)
        {
            this._vipLevel++;
            this._vipPoint -= vipItem.vipPoint;
            isVipUp = true;
        }
        PlayerInfoManager.Instance.SaveData();
    }

    public void SetLastHoursTime(long value)
    {
        this._lastHoursTime = value;

        PlayerInfoManager.Instance.SaveData();
    }

    public void Buy()
    {
        this._alreadyBuy = true;

        PlayerInfoManager.Instance.SaveData();
    }

    public void HeartBeat()
    {
        // Only the mission record is checked on each heartbeat.
        this._missionInfo.CheckResetData();
    }

    public int GetHourBonusValue()
    {
        int baseValue = DataManager.Instance.GetHourBonus();
        VipItem vipItem = DataManager.Instance.GetVipItem(this._vipLevel);

        if (vipItem != null)
        {
            // Scaled by the current VIP level's hourlyBonus and truncated, so a base of 1000 with
            // 1.5 gives 1500.
            baseValue = (int)(baseValue * vipItem.hourlyBonus);
        }

        return baseValue;
    }
}
