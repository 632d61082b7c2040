/*
 * Runs the coin store panel. On show it registers for purchase messages and builds its content
 * once: a copy of the store table sorted by cost, and a vertical column of VIP icons cloned from a
 * template. It then fills each item slot with price, VIP points and bonus gold. Selecting an item
 * highlights its slot and, after 0.3 seconds, starts a preview in which FixedUpdate fills the VIP
 * bar by that item's points and scrolls the icon column at each level-up. A "store_buy_success"
 * message credits gold, VIP points and a daily mission, refreshes, and shrinks the panel;
 * OnTweenFinish then closes it and may open the completion view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaFramework.Manager;
using LuaFramework;
using UnityEngine;
using Data;

public class StoreView : AppView, IUIView
{
	public StoreView ()
	{
	}

	// 节点
	UIManager.UINode rootNode;
	/// <summary>
	/// Widget holder found on rootNode in InitAll; it stays null until AfterShowUI has run Init.
	/// </summary>
	UIStore _uiStore;
	/// <summary>
	/// Store table copy sorted by cost, highest first; entry i is drawn in _uiStore._itemList[i],
	/// and OnSelectItem relies on that pairing through IndexOf.
	/// </summary>
	List<StoreItem> _itemInfoList = new List<StoreItem>();

	// 当前Vip信息
	VipItem _curVipInfo;

	// 是否初始化过
	private bool _inited;

	// 当前选中的商品
	StoreItem _selectStoreItem;

	// 是否购买成功
	bool mIsBuySuccess;

	/// <summary>
	/// Filled by AddVipPoint through ref in BuySuccess, then handed to the completion view to
	/// decide whether the VIP level-up panel follows.
	/// </summary>
	bool mIsVipLevel;

	/// <summary>
	/// Gold credited by the last purchase, kept so OnTweenFinish can pass it to the completion view
	/// after the panel has shrunk.
	/// </summary>
	int mGetGold;

	/// <summary>
	/// Runs on every show; the panel grows from a scale of 0.001, and mIsBuySuccess is reset so a
	/// plain close does not open the completion view.
	/// </summary>
	public void Init()
	{
		InitAll();
		_uiStore._tweenScale.transform.localScale = new UnityEngine.Vector3(0.001f, 0.001f, 1);
		_uiStore._tweenScale.gameObject.SetActive(true);
		_uiStore._tweenScale.PlayForward();
		EventDelegate.Add(_uiStore._tweenScale.onFinished, OnTweenFinish);
		_uiStore._tweenScale.PlayForward();
		mIsBuySuccess = false;
		RefreshAll();

	}

	private void InitAll()
	{
		
		// The guard keeps the icon clones and click bindings from being created again when the
		// same view is shown a second time.
		if (_inited)
		{
			return;
		}

		_inited = true;

		_uiStore = rootNode.transform.GetComponent<UIStore>();

		// 排序
		_itemInfoList.Clear();
		_itemInfoList.AddRange(DataMgr.StoreItemArray);
		_itemInfoList.Sort(SortStoreItem);

		// 生成下一个vip的icon list
		VipItem[] array = DataMgr.VipItemArray;
		GameObject icon;
		// Clone i sits i sprite heights below the template; with a height of 80, clone 2 is 160
		// units lower. ResetIconList later shifts the parent up to bring one level into the
		// template's slot.
		float dis = _uiStore._spNextVip.height;
		for (int i = 0; i < array.Length; i++)
		{
			icon = GameObject.Instantiate(_uiStore._spNextVip.gameObject) as GameObject;
			icon.transform.parent = _uiStore._spNextVip.transform.parent;

			icon.transform.localPosition = _uiStore._spNextVip.transform.localPosition - new Vector3(0, i * dis, 0);
			icon.transform.localScale = Vector3.one;

			UISprite spIcon = icon.GetComponent<UISprite>();
			// The last VIP entry shows the "vip_commingsoon" sprite instead of its own icon.
			if (i == array.Length - 1)
			{
				spIcon.spriteName = "vip_commingsoon";
			}
			else
			{
				spIcon.spriteName = array[i].icon;
			}
		}
		// Only the clones stay visible; the template is kept just for its position and height.
		_uiStore._spNextVip.gameObject.SetActive(false);

		// 关闭按钮事件
		Util.AddClick(_uiStore._btnClose, OnBtnClick, "close");

		// 购买按钮
		Util.AddClick(_uiStore._btnBuy, OnBtnClick, "buy");
	}

	private int SortStoreItem(StoreItem a, StoreItem b)
	{
		// Comparing b to a gives descending cost, so an item costing 9.99 is listed before one
		// costing 4.99.
		return b.cost.CompareTo(a.cost);
	}

	// 更新刷新UI（更新界面）
	private void RefreshAll()
	{
		// 当前玩家的Vip信息
		int level = PlayerInfoManager.Instance.PlayerInfo.VipLevel;
		_curVipInfo = DataMgr.GetVipItem(level);

		// 是否是第一次购买
		bool bAlreayBuy = PlayerInfoManager.Instance.PlayerInfo.AlreadyBuy;

		// 根据商品表填入数据
		int i = 0;
		StoreItem info;
		UIStoreItem item;
		// The loop is bounded by both counts: data rows beyond the slot count are not drawn, and
		// leftover slots are hidden by the next loop.
		for (; i < _itemInfoList.Count && i < _uiStore._itemList.Count; i++)
		{
			info = _itemInfoList[i];
			item = _uiStore._itemList[i];

			item._labelBaseGold.text = Util.ConvertToFormatWithOut(info.baseGold.ToString());
			item._labelPrice.text = info.cost.ToString("N2");
			item._labelVipPoint.text = "+" + Util.ConvertToFormatWithOut(info.vipPoint.ToString());

			int addOrFist = 0;
			// Players who have bought before get their VIP level's coin bonus, and others get the
			// item's first-purchase bonus. The (int) cast truncates: for baseGold 1000 and a bonus
			// of 0.2, the slot shows "20%" and 1200. BuySuccess uses the same formula, so the gold
			// credited matches the slot.
			if (bAlreayBuy)
			{
				item._labelAddType.text = "VIP BONUS";
				item._labelAddPercent.text = "" + (int)(_curVipInfo.coinBonus * 100) + "%";

				addOrFist = (int)(info.baseGold * (1 + _curVipInfo.coinBonus));
			}
			else
			{
				item._labelAddType.text = "FIRST BONUS";
				item._labelAddPercent.text = "" + (int)(info.firstBuyBonus * 100) + "%";

				addOrFist = (int)(info.baseGold * (1 + info.firstBuyBonus));
			}

			item._labelTotalGold.text = Util.ConvertToFormatWithOut(addOrFist.ToString());

			// The item id travels as the click parameter and OnItemClick unboxes it back to int.
			Util.AddClick(item._btnBg, OnItemClick, info.id);
		}

		for (; i < _uiStore._itemList.Count; i++)
		{
			_uiStore._itemList[i].gameObject.SetActive(false);
		}

		// 下一个vip icon列表 和 公告
		_uiStore._spCurVip.spriteName = _curVipInfo.icon;
		_uiStore._labelCurVip.text = _curVipInfo.name;
		ResetIconList(_curVipInfo);

		// 选中的按钮
		if (_selectStoreItem != null)
		{
			OnSelectItem(_selectStoreItem.id);
		}
		else
		{
			OnSelectItem(_uiStore._defaultSelectItem);
		}
	}

	// 重置vip icon 列表
	private void ResetIconList(VipItem info)
	{
		// 停止动画
		GameObject go = _uiStore._spNextVip.transform.parent.gameObject;
		// Any running iTween move is stopped first, so it cannot drag the column away from the
		// position set next.
		iTween.Stop(go);

		// For a height of 80 and level 3, the parent moves to y = 240, which cancels clone 3's
		// offset of -240 and puts that level's icon in the template slot.
		go.transform.localPosition = new Vector3(0, _uiStore._spNextVip.height * info.level, 0);
	}

	// 找到某个商品
	private StoreItem FindStoreItem(int itemId)
	{
		foreach (StoreItem item in _itemInfoList)
		{
			if (item.id == itemId)
			{
				return item;
			}
		}

		// Returns null for an unknown id; OnSelectItem then leaves the current highlight
		// unchanged.
		return null;
	}

	// 按钮事件
	private void OnBtnClick(GameObject go, object param)
	{
		// 点击声音
		MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");

		string type = param.ToString();
		switch (type)
		{
			case "close":
			{
				// 关闭面板
				EventDelegate.Add(_uiStore._tweenScale.onFinished, OnTweenFinish);
				// The reverse play shrinks the panel, and OnTweenFinish closes it once the scale
				// drops below 0.2.
				_uiStore._tweenScale.PlayReverse();
			}
				// A pending preview is cancelled and the selection cleared, so the next open
				// starts from the default item.
				CancelInvoke("StartAnimation");
				_selectStoreItem = null;
				break;
			case "buy":
			{
				// The result comes back only as a "store_buy_success" or "store_buy_failed"
				// message handled in OnMessage.
				APIMgr.PayInApp(_selectStoreItem.buyKey);
			}
			break;
		}
	}

	// 购买成功之后要怎么加钱
	private void BuySuccess()
	{
		if (_selectStoreItem != null)
		{
			// AlreadyBuy is read before PlayerInfo.Buy() runs, so the bonus type matches what the
			// slot showed when the player bought.
			bool bAlreayBuy = PlayerInfoManager.Instance.PlayerInfo.AlreadyBuy;

			if (bAlreayBuy)
			{
				mGetGold = (int)(_selectStoreItem.baseGold * (1 + _curVipInfo.coinBonus));
			}
			else
			{
				mGetGold = (int)(_selectStoreItem.baseGold * (1 + _selectStoreItem.firstBuyBonus));
			}

			PlayerInfoManager.Instance.PlayerInfo.AddGold(mGetGold);
			PlayerInfoManager.Instance.PlayerInfo.Buy();

			PlayerInfoManager.Instance.PlayerInfo.AddVipPoint(_selectStoreItem.vipPoint, ref mIsVipLevel);

			// The refresh rereads the VIP level after the points are added, so _curVipInfo and the
			// bonus labels follow any level-up.
			RefreshAll();

			// 更新任务
			PlayerInfoManager.Instance.PlayerInfo._missionInfo.UpdateDailyMission(DailyMissionType.Buy, 1);
				
			EventDelegate.Add(_uiStore._tweenScale.onFinished, OnTweenFinish);
			// mIsBuySuccess is already true here, so the close triggered by this tween opens the
			// completion view.
			_uiStore._tweenScale.PlayReverse();

			// 发送消息，引导
			facade.SendMessageCommand("store_after_buy_success", null);
		}
	}

	// 商品选择事件
	private void OnItemClick(GameObject go, object param)
	{
		// 点击声音
		MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");

		OnSelectItem((int)param);
	}

	// 动画完毕以后的事情
	private void OnTweenFinish()
	{
		// The same handler is attached for growing and shrinking; only a finish below scale 0.2
		// counts as closing.
		if (_uiStore._tweenScale.transform.localScale.x < 0.2f)
		{
			_uiStore._tweenScale.transform.localScale = UnityEngine.Vector3.zero;
			UIManager.Instance.Close("UI_Coinsshop", false);

			if (mIsBuySuccess)
			{
				// The completion view gets the credited gold, the item's VIP points and the
				// level-up flag. Its close callback opens "UI_Vip_LevelUp" only when vipUp is
				// true.
				UIManager.Instance.ShowUIOld("UI_Coinsshop_Complete", UIDepthType.Default, false, delegate(UIManager.UINode node) {
					StoreBuyFinishView view = node.View as StoreBuyFinishView;
					view.Init(mGetGold, _selectStoreItem.vipPoint, mIsVipLevel);
					view.SetCloseCallBack(delegate(bool vipUp) {
						if (vipUp)
						{
							UIManager.Instance.ShowUIOld("UI_Vip_LevelUp", UIDepthType.Default, false, null, false);
						}
					});
					_selectStoreItem = null;
				}, false);
			}
		}
	}

	#region IMessage implementation

	// 消息处理
	override public void OnMessage(IMessage message)
	{
		string name = message.Name;
		object temp = message.Body;

		switch (name)
		{
			// A failure is only logged; the panel stays open with its selection.
			case "store_buy_failed":
				MyLog.d("StoreView", "buy failed");
				break;
			case "store_buy_success":
				// The flag must be set before BuySuccess starts the closing tween that
				// OnTweenFinish checks.
				mIsBuySuccess = true;
				BuySuccess();
				break;
		}
	}

	#endregion

	#region IUIView implementation

	public void BeforeShowUI(UIManager.UINode node)
	{
		
	}

	public void AfterShowUI(UIManager.UINode node)
	{
		RegisterMessage(this, MessageList);
		rootNode = node;

		Init();
	}

	public void BeforeCloseUI(UIManager.UINode node)
	{

	}

	public void AfterCloseUI(UIManager.UINode node)
	{
		// Removes the same two names that AfterShowUI registered.
		RemoveMessage(this, MessageList);
	}

	#endregion

	#region IAppView implementation

	// 监听消息
	private List<string> MessageList
	{
		get
		{
			// Each read builds a new list; RegisterMessage and RemoveMessage receive equal
			// contents.
			List<string> list = new List<string>();
			list.Add("store_buy_success");
			list.Add("store_buy_failed");
			return list;
		}
	}

	#endregion

	// 选某个商品
	private void OnSelectItem(int itemId)
	{
		// Clearing stepInfo stops a running preview at once, because FixedUpdate returns early
		// while it is null.
		stepInfo = null;

		_selectStoreItem = FindStoreItem(itemId);
		if (_selectStoreItem == null)
		{
			return;
		}

		// 商品列表上处理
		int tempIndex = _itemInfoList.IndexOf(_selectStoreItem);
		for (int i = 0; i < _uiStore._itemList.Count; i++)
		{
			if (i == tempIndex)
			{
				_uiStore._itemList[i]._signSelect.SetActive(true);
			}
			else
			{
				_uiStore._itemList[i]._signSelect.SetActive(false);
			}
		}

		// 下列表上处理
		ResetIconList(_curVipInfo);

		// 计算是否升级
		VipItem nextVipInfo = DataMgr.GetVipItem(_curVipInfo.level + 1);
		if (nextVipInfo != null)
		{
			_uiStore._labelProgress.text = Util.ConvertToFormatWithOut(PlayerInfoManager.Instance.PlayerInfo.VipPoint.ToString());
			_uiStore._labelProgressBase.text = "/" + Util.ConvertToFormatWithOut(nextVipInfo.vipPoint.ToString());
			// For 300 points toward a next level needing 1200, the fill amount is 0.25.
			_uiStore._spProgress.fillAmount = 1.0f * PlayerInfoManager.Instance.PlayerInfo.VipPoint / nextVipInfo.vipPoint;
			_uiStore._labelNextVip.text = nextVipInfo.name;
		}
		else
		{
			// At the top VIP level there is no next entry, so the bar shows full with empty
			// labels.
			_uiStore._labelProgress.text = string.Empty;
			_uiStore._labelProgressBase.text = string.Empty;
			_uiStore._spProgress.fillAmount = 1.0f;
			_uiStore._labelNextVip.text = "??????";
		}


		// 等动画执行完
		CancelInvoke("StartAnimation");
		Invoke("StartAnimation", 0.3f);
	}

	// 执行动画
	private PreviewStepInfo stepInfo;
	/// <summary>
	/// The fraction of a level added per fixed step is fixedDeltaTime divided by the configured
	/// fill time. For example, 0.02 / 1.0 adds 2% of the next level's requirement each step, so a
	/// level fills in about one second.
	/// </summary>
	private void StartAnimation()
	{
		stepInfo = new PreviewStepInfo();

		stepInfo.leftVipPoint = _selectStoreItem.vipPoint;
		stepInfo.curVipInfo = _curVipInfo;
		stepInfo.curVipPoint = PlayerInfoManager.Instance.PlayerInfo.VipPoint;
		stepInfo.nextVipInfo = DataMgr.GetVipItem(stepInfo.curVipInfo.level + 1);

		stepInfo.framePercent = UnityEngine.Time.fixedDeltaTime / _uiStore._timeAnimProgress;

		// Stops the preview immediately when the player is already at the top level.
		CheckMax();
	}

	private void FixedUpdate()
	{
		if (stepInfo == null)
		{
			return;
		}

		// 计算本步骤下要增加的数值
		long step = (int)(stepInfo.nextVipInfo.vipPoint * stepInfo.framePercent);
		if (stepInfo.leftVipPoint < step)
		{
			step = stepInfo.leftVipPoint;
		}
		if (stepInfo.nextVipInfo.vipPoint - stepInfo.curVipPoint < step)
		{
			step = stepInfo.nextVipInfo.vipPoint - stepInfo.curVipPoint;
		}

		// 刷新显示值
		_uiStore._labelProgress.text = Util.ConvertToFormatWithOut((stepInfo.curVipPoint + step).ToString());
		_uiStore._labelProgressBase.text = "/" + Util.ConvertToFormatWithOut(stepInfo.nextVipInfo.vipPoint.ToString());
		float percent = 1.0f * (stepInfo.curVipPoint + step) / stepInfo.nextVipInfo.vipPoint;
		_uiStore._spProgress.fillAmount = percent;

		// 刷新计算值
		stepInfo.curVipPoint += step;
		stepInfo.leftVipPoint -= step;

		// 检测是否超过当前最大值
		if (percent >= 1)
		{
			// 重置icon
			ResetIconList(stepInfo.curVipInfo);
			// 移动icon list
			MoveIcon();

			// 重设下一个VipIcon
			stepInfo.curVipInfo = stepInfo.nextVipInfo;
			stepInfo.curVipPoint = 0;

			// 重新计算下一轮的最大值，如果没了，就停止
			stepInfo.nextVipInfo = DataMgr.GetVipItem(stepInfo.curVipInfo.level + 1);
			if (stepInfo.nextVipInfo != null)
			{
				_uiStore._labelNextVip.text = stepInfo.nextVipInfo.name;
			}
			else
			{
				// 如果没有了，就报警
				_uiStore._labelNextVip.text = "??????";
			}


			CheckMax();
		}

		// Ends the preview when the item's points are used up; CheckMax may already have cleared
		// stepInfo.
		if (stepInfo != null && stepInfo.leftVipPoint <= 0)
		{
			stepInfo = null;
		}
	}

	// 检测当前是否到了顶级
	private void CheckMax()
	{
		// 如果没有了，就报警
		if (stepInfo.nextVipInfo == null)
		{
			_uiStore._labelProgress.text = string.Empty;
			_uiStore._labelProgressBase.text = string.Empty;
			_uiStore._spProgress.fillAmount = 1;

			stepInfo = null;
		}
	}

	// 移动icon列表
	private void MoveIcon()
	{
		Transform parent = _uiStore._spNextVip.transform.parent;

		Hashtable param = new Hashtable();
		param.Add("time", _uiStore._timeAnimSwitch);
		param.Add("easeType", iTween.EaseType.linear);
		// Moves the column up one sprite height over _timeAnimSwitch seconds, starting from the
		// position ResetIconList just set.
		param.Add("position", parent.localPosition + new Vector3(0, _uiStore._spNextVip.height, 0));
		param.Add("islocal", true);
		iTween.MoveTo(_uiStore._spNextVip.transform.parent.gameObject, param);
	}

	/// <summary>
	/// Preview state: curVipPoint counts within the current level and restarts at 0 after each
	/// level-up, and leftVipPoint is what remains of the item's points.
	/// </summary>
	private class PreviewStepInfo
	{
		public VipItem curVipInfo;
		public VipItem nextVipInfo;
		public long curVipPoint;
		public long leftVipPoint;
		public float framePercent;
	}
}
