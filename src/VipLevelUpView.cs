/*
 * Plays the VIP level-up popup. After the UI manager shows the node, Init scales the content in
 * from zero and fills the icon and bonus labels for the player's current VIP level. The OK button
 * scales it back out, and the finish handler then closes UI_Vip_LevelUp and runs the callback set
 * by SetCloseCallBack.
 */
using UnityEngine;
using LuaFramework;

public class VipLevelUpView : AppView, IUIView {

	LuaFramework.Manager.UIManager.UINode rootNode;
	bool _inited = false;
	UIVipLevelUp _ui;
	System.Action closeCallBack;
	public VipLevelUpView ()
	{

	}

	void Init()
	{
		// The component lookup and button hookup happen only on the first show, while the tween
		// and labels reset on every show.
		if (!_inited)
		{
			_ui = rootNode.gameObject.GetComponent<UIVipLevelUp>();
			
			Util.AddClick(_ui._btnOk, OnBtnClick, 0);
			_inited = true;
		}
		_ui._tweenScale.transform.localScale = Vector3.zero;
		EventDelegate.Add(_ui._tweenScale.onFinished,OnTweenFinish);
		_ui._tweenScale.PlayForward();
		Data.VipItem item = DataMgr.GetVipItem(PlayerInfoManager.Instance.PlayerInfo.VipLevel);
		_ui._spIcon.spriteName = item.icon;
		// Bonuses are fractions shown as truncated whole percents, so 0.125 gives "+12%".
		_ui._labelDailyBonus.text = "+" + (int)(item.dailyBonus * 100) + "%";
		_ui._labelHourlyBonus.text = "+" + (int)(item.hourlyBonus * 100) + "%";
		_ui._labelCoinBonus.text = "+" + (int)(item.coinBonus * 100) + "%";
	}

	public void SetCloseCallBack(System.Action func){
		closeCallBack = func;
	}

	void OnBtnClick(GameObject go, object param)
	{
		MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
		EventDelegate.Add(_ui._tweenScale.onFinished,OnTweenFinish);
		_ui._tweenScale.PlayReverse();
	}
	void OnTweenFinish(){
		// onFinished fires after both the opening and the closing play, but only the closing one
		// ends near zero scale, so only that one closes the popup.
		if(_ui._tweenScale.transform.localScale.x < 0.2f){
			_ui._tweenScale.transform.localScale = UnityEngine.Vector3.zero;

			LuaFramework.Manager.UIManager.Instance.Close("UI_Vip_LevelUp", false);

			if(closeCallBack != null){
				closeCallBack();
			}
		}
	}

	#region implemented abstract members of IUIView

	public void BeforeShowUI (LuaFramework.Manager.UIManager.UINode node)
	{
		
	}

	public void AfterShowUI (LuaFramework.Manager.UIManager.UINode node)
	{
		rootNode = node;
		Init();
	}

	public void BeforeCloseUI (LuaFramework.Manager.UIManager.UINode node)
	{
		
	}

	public void AfterCloseUI (LuaFramework.Manager.UIManager.UINode node)
	{
		
	}

	#endregion


}
