/*
 * Runs a piggy bank that grows by a percentage of each spent amount, up to a cap, with target
 * bands and a display value taken from PigInfo. Init must set mBaseInfo before any other member is
 * used. Cashing out through AddGold resets the bank and moves on to the next fill percentage.
 */
using System;
using System.Collections.Generic;
using Data;
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;

[System.Serializable]
public class MyPigInfo
{
	[NonSerialized]
	public PigInfo mBaseInfo;

	[SerializeField]
	private int mPercentIndex;

	[SerializeField]
	private long mPigGold = 15000;

	private bool mIsTarget1;

	private bool mIsTarget2;

	private bool mIsTarget3;

	public long PigGold{get { return mPigGold; }}

	public int PercentIndex{get
		{
			if (mPercentIndex <= mBaseInfo.pigPercent.Count - 1)
			{
				return mPercentIndex;
			}
			else
			{
				return mBaseInfo.pigPercent.Count - 1;
			}
	}}

	public void Init(PigInfo pigInfo)
	{
		mBaseInfo = pigInfo;
	}

	public void AddPigGold(long value)
	{
		// Truncated toward zero, so at a percentage of 0.1, spending 2500 adds 250. Nothing is
		// added once at the limit, and an addition that passes it is cut back to pigGoldLimit.
		long addValue = (long)(value * GetPercent);

		if (IsGoldLimit)
		{
			return;
		}
		
		mPigGold += addValue;

		if (IsGoldLimit)
		{
			mPigGold = mBaseInfo.pigGoldLimit;
		}
	}

	public bool IsTarget1
	{
		get
		{
			if (mPigGold <= mBaseInfo.targetGold[0])
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	public bool IsTarget2
	{
		get
		{
			// Bands share their edges, so a balance equal to targetGold[0] reports both IsTarget1
			// and IsTarget2.
			if (mPigGold >= mBaseInfo.targetGold[0] && mPigGold <= mBaseInfo.targetGold[1])
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	public bool IsTarget3
	{
		get
		{
			if (mPigGold >= mBaseInfo.targetGold[1] && mPigGold <= mBaseInfo.pigGoldLimit)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	private float GetPercent { get
		{
			List<float> percentList = mBaseInfo.pigPercent;
			float percent;
			
			if (mPercentIndex <= percentList.Count - 1)
			{
				percent = percentList[mPercentIndex];
			}
			else
			{
				percent = percentList[percentList.Count - 1];
			}

			return percent;
		} }

	public bool IsGoldLimit{get
		{
			if (mPigGold >= mBaseInfo.pigGoldLimit)
			{
				return true;
			}
			else
			{
				return false;
			}
		}}

	public long GetDollarShow()
	{
		if (mPigGold < mBaseInfo.targetGold[0])
		{
			return 0;
		}
		else if (mPigGold >= mBaseInfo.targetGold[0] && mPigGold < mBaseInfo.targetGold[1])
		{
			// Uses integer division: with targetGold[0] 20000 and goldStep[0] 1000, a balance of
			// 23500 shows 5 + 3 = 8.
			return 5 + (mPigGold - mBaseInfo.targetGold[0])/mBaseInfo.goldStep[0];
		}
		else
		{
			return 10 + (mPigGold - mBaseInfo.targetGold[1])/mBaseInfo.goldStep[1];
		}
	}

	public void ResetPigGold()
	{
		mPigGold = mBaseInfo.pigBaseGold;
	}

	public void AddGold(long gold, long vip)
	{
		PlayerInfoManager.Instance.PlayerInfo.AddGold(gold);
        bool isVipUp = false;
		PlayerInfoManager.Instance.PlayerInfo.AddVipPoint(vip, ref isVipUp);
		ResetPigGold();
		// Moves to the next fill percentage for the next round; GetPercent clamps it at the last
		// entry.
		mPercentIndex++;

		PlayerInfoManager.Instance.SaveData();
		if(isVipUp)
			LuaFramework.Manager.UIManager.Instance.ShowUIOld("UI_Vip_LevelUp", LuaFramework.Manager.UIDepthType.Default, false, null, false);
	}
}
