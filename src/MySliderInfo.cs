/*
 * Copies slider items from SliderInfo into a working list that is not serialized and is rebuilt by
 * each Init. The first entry is dropped once the saved rate flag is set.
 */
using System;
using System.Collections.Generic;
using Data;
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;

[System.Serializable]
public class MySliderInfo
{
	[NonSerialized]
	public SliderInfo mBaseInfo;
	private List<SliderItem> mSliderItemList = new List<SliderItem>();

	[SerializeField]
	private int mIndex;

	[SerializeField]
	private bool mIsRate;


	public List<SliderItem> SliderItemList
	{
		get { return mSliderItemList; }
	}

	public int Index
	{
		get { return mIndex; }
		set
		{
			mIndex = value;
			PlayerInfoManager.Instance.SaveData();
		}
	}

	public bool IsRate
	{
		get { return mIsRate; }
	}

	public void Init(SliderInfo sliderInfo)
	{
		mBaseInfo = sliderInfo;
		ListAssignment();
		if (IsRate)
		{
			mSliderItemList.Remove(mSliderItemList[0]);
		}
	}

	public void ListAssignment()
	{
		mSliderItemList.Clear();

		foreach (SliderItem item in mBaseInfo.SliderInfoList)
		{
			mSliderItemList.Add(item);
		}
	}

	public void GetRate()
	{
		// Removes the first item and sets the flag, so later Init calls drop it again.
		mSliderItemList.Remove(mSliderItemList[0]);
		mIsRate = true;
		PlayerInfoManager.Instance.SaveData();
	}

	public void DelYourChooseIndex(int index)
	{
		// Remove takes out the first element equal to the one at index.
		mSliderItemList.Remove(mSliderItemList[index]);
	}
}
