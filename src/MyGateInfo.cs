/*
 * Tracks per-player gate state: gate wrappers built from static Gate data, the chosen bet index,
 * free-spin and big-win counters, tournament IDs, and in-memory caches of users and textures keyed
 * by ID. Bet values are worked out on each read: GetCurBet looks up the current section's bets by
 * index, and TournamentID and IsEnoughToSpin both build on it. The wrapper list is not serialized,
 * so Init must run before any gate lookup.
 */
using System;
using System.Collections.Generic;
using Data;
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;

public class MyGateItem
{
	[NonSerialized]
	public Gate _baseInfo;

	/// <summary>
	/// A gate starts locked and unlocks only when the player meets the threshold for its unlock
	/// type; any other type stays locked. For ALL, both player level and VIP level are compared
	/// with the same unLockLevel.
	/// </summary>
	public bool IsLocking()
	{
		bool isLocking = true;

		switch (_baseInfo.unLockType)
		{
			case UnLockType.NormalLevel:
				if (PlayerInfoManager.Instance.PlayerInfo.Level >= _baseInfo.unLockLevel)
				{
					isLocking = false;
				}

				break;
			case UnLockType.VipLevel:

				if (PlayerInfoManager.Instance.PlayerInfo.VipLevel >= _baseInfo.unLockLevel)
				{
					isLocking = false;
				}

				break;
			case UnLockType.ALL:
				if (PlayerInfoManager.Instance.PlayerInfo.Level >= _baseInfo.unLockLevel &&
					PlayerInfoManager.Instance.PlayerInfo.VipLevel >= _baseInfo.unLockLevel)
				{
					isLocking = false;
				}

				break;

		}

		return isLocking;
	}
}

[System.Serializable]
public class MyGateInfo
{
	[NonSerialized]
	public List<MyGateItem> _gateList = new List<MyGateItem>();

	[NonSerialized]
	public MyGateItem _curGateItem;

    [SerializeField]
	private int mCurBetIndex;

	private int mFreespinTimes;

	private long mFreespinTotalCoins;

	private long mBigWinCoins;

	[SerializeField]
    private string mRewardTournamentId;
    [SerializeField]
    private string mTournamentId;

    [SerializeField]
    private string mFacebookID;
    [NonSerialized]
    private Texture2D mMeIcon;
    [NonSerialized]
    private Texture2D mCustomIcon;
    // key:ID value:image specially for tournment ranking
    [NonSerialized]
    Dictionary<string,Texture2D> userIdImageDict=new Dictionary<string, Texture2D>();

     [NonSerialized]
    Dictionary<string,User> userDict=new Dictionary<string, User>();

    [SerializeField]
    private bool mIsRewarded;

	/// <summary>
	/// Replaces the whole list, wrapping each Gate in a new MyGateItem, so wrappers held from
	/// before (including _curGateItem) are no longer in it.
	/// </summary>
	public void Init(Gate[] list)
	{
		_gateList.Clear();

		foreach(Gate gate in list)
		{
			MyGateItem item = new MyGateItem();
			item._baseInfo = gate;
			_gateList.Add(item);
		}
	}

	//获取关卡信息
	public MyGateItem GetGateInfo(int id)
	{
		// Searches the list in order and returns the first gate whose idx matches, or null.
		foreach (var item in _gateList)
		{
			if (item._baseInfo.idx == id)
			{
				return item;
			}
		}
		return null;
	}

	//排序
	public List<MyGateItem> GetSortList()
	{
		// Sorts the shared list in place by ascending sortOrder and returns that same list, not a
		// copy, so GetGateInfo walks the sorted order afterwards. List.Sort is unstable, so gates
		// with equal sortOrder may swap places.
		_gateList.Sort(SortByOrder);

		return _gateList;
	}

	int SortByOrder(MyGateItem a, MyGateItem b)
	{
		return a._baseInfo.sortOrder.CompareTo(b._baseInfo.sortOrder);
	}

    public string FacebookID{
        get { return mFacebookID; }
        set
        {
            mFacebookID = value;
        }
    }
    public Texture2D MeIcon{
        get { return mMeIcon; }
        set
        {
            mMeIcon = value;
        }
    }

    public Texture2D CustomIcon
    {
        get { return mCustomIcon; }
        set
        {
            mCustomIcon = value;
        }
    }
    public bool IsContainUser(string id){
        return userDict.ContainsKey(id);
    }
    /// <summary>
    /// For a duplicate id, the first user added is kept.
    /// </summary>
    public void AddUser(User u){
        if(!userDict.ContainsKey(u.id)){
            userDict.Add(u.id, u);
        }
    }
    public User GetUserByID(string id){
        if (userDict.ContainsKey(id))
        {
            return userDict[id];
        }
        return null;
    }
    public bool IsContainsID(string id){
        return userIdImageDict.ContainsKey(id);
    }
    /// <summary>
    /// As with users, a second texture for an id already present is ignored.
    /// </summary>
    public void AddImageTexture(string id,Texture2D tex){
        if(!userIdImageDict.ContainsKey(id)){
            userIdImageDict.Add(id, tex);
        }
    }
    public Texture2D GetTextureById(string id){
        if(userIdImageDict.ContainsKey(id)){
            return userIdImageDict[id];
        }
        return null;
    }
    public string RewardTournamentID
    {
        get { return mRewardTournamentId; }

        set
        {
            mRewardTournamentId = value;
        }
    }

    public bool IsRewarded
    {
        get { return mIsRewarded; }

        set
        {
            mIsRewarded = value;
        }
    }

    public string TournamentID
    {
        get
        {
            // Recomputed on every read; the result is "low" when no bet level matches.
            mTournamentId = "low";

			List<BetLevel> betLevelList = DataManager.Instance.GetBetLevels();
            for (int i = 0; i < betLevelList.Count; i++)
            {
                BetLevel item = betLevelList[i];
                // Only levels with exactly two bounds count, and the range includes the lower
                // bound but not the upper one. With bounds 1000 and 5000, a bet of 1000 matches
                // but 5000 does not, and the first match wins.
                if (item.bettween.Count == 2)
                {
                    if (GetCurBet() >= item.bettween[0] && GetCurBet() < item.bettween[1])
                    {
                        mTournamentId = item.tourId;
                        break;
                    }
                }
            }

            return mTournamentId;
        }
    }

	public long BigWinCoins
	{
		get { return mBigWinCoins; }

		set
		{
			mBigWinCoins = value;
		}
	}

	public long FreespinTotalCoins
	{
		get {return mFreespinTotalCoins;}

		set
		{
			mFreespinTotalCoins = value;
		}
	}

	public int CurBetIndex
    {
        get { return mCurBetIndex; }

        set
        {
            // Each change is saved at once through PlayerInfoManager.SaveData.
            mCurBetIndex = value;
            PlayerInfoManager.Instance.SaveData();
        }
    }

    public int FreespinTimes
    {
        get { return mFreespinTimes; }

        set
        {
            mFreespinTimes = value;
            PlayerInfoManager.Instance.SaveData();
        }
    }

    public long GetCurBet()
    {
		Section gate = DataManager.Instance.GetSection();
		// An index past the end of the section's bets gives a bet of 0.
		if (mCurBetIndex < gate.bets.Count)
		{
			return gate.bets[mCurBetIndex];
		}
		else
		{
			return 0;
		}
    }

    public bool IsEnoughToSpin
    {
        get
        {
            // True when the current bet is not above gold, which includes an out-of-range index
            // where the bet is 0.
            return GetCurBet() > PlayerInfoManager.Instance.PlayerInfo.Gold ? false : true;
        }
    }
}
