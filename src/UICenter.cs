/*
 * Holds the main lobby widgets and animates the coin label toward the player's balance. ChangeGold
 * takes the label's current number as the start and chooses a per-frame step. Update adds that
 * step every frame until the label reaches the balance, then stops the coin roll sound.
 */
using System.Collections.Generic;
using LuaFramework.Manager;
using LuaFramework;
using UnityEngine;

public class UICenter : MonoBehaviour
{
	public OWTableView _table;
	public GameObject _btnVip;
	public UILabel _labelCoin;
	public GameObject _btnStore;

	public UIPanel mPanelOnMachine; // 机器上的ui
	public UIPanel mPanelOnGold; // 金币ui

	public UILabel _labelLevel;
	public UISlider _progressLevel;
	public GameObject _btnPig;
	public GameObject _btnSet;
	public GameObject _btnFacebook;
	public UISprite _spFacebook;
	public UILabel _labelFacebook;
	public GameObject _btnMail;
	public GameObject _mailTip;

	// 中途收集
	public GameObject _btnHourCollect;
	public GameObject _objHourCollectCountDown;
	public UILabel _labelHourCollect;
	public UISlider _hourCollectProgress;
	public UILabel _labelNextGold;

	// 每日任务
	public GameObject _btnDailyMission;
	public GameObject _dailyMissionTip;
	public List<UISprite> _spDailyMissionList = new List<UISprite>();

	public Transform mGoldStartPos;
	public Transform mGoldEndPos;

	private bool mIsGoldAnim;
	private long mCurGold;
	private long mGoldAnimStep;

	// 初始化
	private void Awake()
	{
		// Starting at "0" gives the first ChangeGold a number to parse.
		_labelCoin.text = "0";
	}

	public void ChangeGold()
	{
		mIsGoldAnim = true;
		mCurGold = long.Parse(Util.RevertComma(_labelCoin.text));
		// One thirtieth of the difference: a label of 1,000 and a balance of 4,000 give a step of
		// 100, about 30 frames.
		mGoldAnimStep = (PlayerInfoManager.Instance.PlayerInfo.Gold - mCurGold) / 30;
		// A change of fewer than 30 coins steps by one coin, so the label still reaches the balance.
		if (mGoldAnimStep == 0)
		{
			mGoldAnimStep = System.Math.Sign(PlayerInfoManager.Instance.PlayerInfo.Gold - mCurGold);
		}

		if (mGoldAnimStep != 0)
		{
			MusicManager.Instance.PlaySoundEffect("pkg_sound_common/coins_roll_normal");
		}
	}

	void Update()
	{
		if (!mIsGoldAnim)
		{
			return;
		}

		if (mGoldAnimStep == 0)
		{
			return;
		}

		mCurGold += mGoldAnimStep;
		// Reaching or passing the balance clamps the label to the exact amount and ends the
		// animation.
		if (mCurGold >= PlayerInfoManager.Instance.PlayerInfo.Gold)
		{
			mCurGold = PlayerInfoManager.Instance.PlayerInfo.Gold;
			mIsGoldAnim = false;

			MusicManager.Instance.StopSoundEffect("pkg_sound_common/coins_roll_normal", true);
		}

		_labelCoin.text = Util.ConvertToFormatWithOut(mCurGold.ToString());
	}
}
