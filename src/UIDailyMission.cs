/*
 * Holds the daily mission panel's widget references and drives each mission's row. A row's Init
 * stores the mission and a callback, then wires the collect button and the unfinished sprite to
 * one handler. UpdateUI shows one of three states: reward taken, ready to collect, or unfinished.
 * The handler opens the coin shop for an unfinished buy mission and passes the mission id to the
 * callback when a reward is ready.
 */
using System;
using System.Collections.Generic;
using LuaFramework.Manager;
using LuaFramework;
using UnityEngine;
using Data;

public class UIDailyMission : MonoBehaviour
{
	// 节点
	public OWTableView _table;
	public GameObject mBtnCollectAll;
	public GameObject mBtnCollectAllGrey;
	public UILabel _labelReward;
	public UILabel _labelReward_Complete;
	public GameObject _btnClose;
	public GameObject _btnReward;
	public GameObject _objComplete;
	public GameObject mObjUnfinish;

	// 动画
	public TweenScale _tweenScale;

	// 进度条
	public UISprite _spProgress;
	public List<float> _progressValueList = new List<float>();
}

// 每日任务的Cell
public class UIDailyMissionCell : OWTableViewCell
{
	// 属性
	public UISlider _spProgress;
	public UILabel _labelProgress;
	public UILabel _labelDescription;
	public UILabel _labelReward;
	public UISprite _btnCollect;
	public GameObject _objComplete;
	public UISprite _spUnfinish;


	// 数据
	private MyDailyMissionItem _info;
	private Action<int> _callback;

	// 初始化
	public void Init(MyDailyMissionItem info, Action<int> callback)
	{
		_info = info;
		_callback = callback;

		Util.AddClick(_btnCollect.gameObject, OnClickCollect, null);
		// Both objects go to OnClickCollect, which acts on the mission's state rather than on
		// which object was clicked.
		Util.AddClick(_spUnfinish.gameObject, OnClickCollect, null);

		UpdateUI();
	}

	// 刷新UI
	public void UpdateUI()
	{
		// 进度
		_spProgress.value = _info.GetFloatProgress();
		_labelProgress.text = _info.GetLabelProgress();
		_labelReward.text = Util.ConvertToFormatWithOut(_info._baseInfo.rewardCoin.ToString());
		_labelDescription.text = _info._baseInfo.description;

		// Finished and rewarded shows only the complete mark; finished but unclaimed shows the
		// collect button and reward; unfinished shows the reward and the unfinished sprite.
		if (_info._isFinish)
		{
			if (_info._isGetReward)
			{
				_objComplete.SetActive(true);
				_btnCollect.gameObject.SetActive(false);

				_labelReward.gameObject.SetActive(false);

				_spUnfinish.gameObject.SetActive(false);
			}
			else
			{
				_objComplete.SetActive(false);
				_btnCollect.gameObject.SetActive(true);

				_labelReward.gameObject.SetActive(true);

				_spUnfinish.gameObject.SetActive(false);
			}
		}
		else
		{
			_objComplete.SetActive(false);
			_btnCollect.gameObject.SetActive(false);

			_labelReward.gameObject.SetActive(true);

			_spUnfinish.gameObject.SetActive(true);

			// An unfinished buy mission shows a buy button and its pressed sprite; other
			// unfinished missions show the plain unfinished sprite.
			if (_info._baseInfo.type == DailyMissionType.Buy)
			{
				_spUnfinish.spriteName = "dailychallenge_buybutton_normal";
				UIButton btn = _spUnfinish.gameObject.GetComponent<UIButton>();
				if (btn != null)
				{
					btn.pressedSprite = "dailychallenge_buybutton_click";
				}
			}
			else
			{
				_spUnfinish.spriteName = "dailychallenge_unfinishedbutton_normal";
			}
		}
	}

	// 点击领取
	private void OnClickCollect(GameObject go, object param)
	{
		if (_info == null)
		{
			return;
		}

		// 未完成不能领取
		if (!_info._isFinish)
		{
			if (_info._baseInfo.type == DailyMissionType.Buy)
			{
				MusicManager.Instance.PlaySoundEffect("pkg_sound_common/btn_click");
				// Opens the "UI_Coinsshop" panel, the name under which StoreView closes itself.
				UIManager.Instance.ShowUIOld("UI_Coinsshop", UIDepthType.Default, false, null, false);
			}

			return;
		}

		// 已领取的不能重复领取
		if (_info._isGetReward)
		{
			return;
		}

		// The callback gets the mission id; granting the reward is left to the caller.
		_callback(_info._id);
	}

	// 获取任务id
	public int MissionID
	{
		get
		{
			if (_info != null)
			{
				return _info._id;
			}

			return 0;
		}
	}

	// 可领取的
	public bool Collectable
	{
		// True only for a finished mission whose reward is not yet taken; false before Init.
		get
		{
			if (_info != null && _info._isFinish && !_info._isGetReward)
			{
				return true;
			}

			return false;
		}
	}
}
