/*
 * Tracks a saved run of consecutive sign-ins and the last login time. The run length reported is
 * clamped to the size of the reward list, which Init must supply first.
 */
using System;
using Data;
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;

[System.Serializable]
public class MySignInfo
{
    [NonSerialized]
    public SignInfo mSignInfo;

	[SerializeField]
	private long mLastLoginTime;

	[SerializeField]
	private int mSignTimes;

    public long LastLoginTime
	{
        get { return mLastLoginTime; }
    }

	public int SignTimes
	{
		get
		{
			if (mSignTimes <= mSignInfo.rewardList.Count)
			{
				return mSignTimes;
			}
			else
			{
				return mSignInfo.rewardList.Count;
			}
		}
	}

	public void Init(SignInfo signInfo)
	{
		mSignInfo = signInfo;
	}

	/// <summary>
	/// A continued run adds one; a broken run restarts at 1, counting this sign-in.
	/// </summary>
	public void Sign(bool isContinue)
	{
		if (isContinue)
		{
			mSignTimes++;
		} else
		{
			mSignTimes = 1;
		}

		PlayerInfoManager.Instance.SaveData();
	}

	public void SetLastLoginTime(long value)
	{
		mLastLoginTime = value;
		PlayerInfoManager.Instance.SaveData();
	}
}
