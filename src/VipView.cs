/*
 * Shows the VIP status panel: the player's current and next VIP level, the progress between them,
 * and a row per VIP level with its point requirement and bonuses. AfterShowUI stores the node and
 * calls Init, which looks up every widget by fixed child path, fills them from DataMgr and
 * PlayerInfoManager, then scales the content in. The close button sets isClose and plays the scale
 * tween in reverse, and when that ends, OnScalseFinished and OnAlphaFinished close UI_Vip. The
 * per-level lists hold level 1 at index 0 and are sized by DataMgr.GetVipCount.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaFramework;

public class VipView : AppView, IUIView
{
	#region implemented abstract members of IUIView
	LuaFramework.Manager.UIManager.UINode rootNode;

	UISlider spProgress;
	UILabel labelPorgress;
	UILabel labelCurVip;
	UISprite spCurVip;
	UILabel labelNextVip;
	UISprite spNextVip;

	GameObject btnMask;
	GameObject btnBg;
	GameObject btnClose;

	GameObject btnTipDailyBonus;
	GameObject btnTipCoinBonus;
	GameObject btnTipVipPointBonus;
	
	TweenAlpha maskTweenA;

	bool isClose = false;

	TweenScale contentTweenS;

	List< GameObject > vipBgList = new List<GameObject>();
	List< UILabel > vipPointLabels = new List<UILabel>();
	List< UILabel > dailyBonusLabels = new List<UILabel>();
	List< UILabel > hourlyBonusLabels = new List<UILabel>();
	List< UILabel > coinsBonusLabels = new List<UILabel>();

	/// <summary>
	/// Text color for the current level's row.
	/// </summary>
	Color yellowLabel = new Color(241f / 255, 1, 0);
	/// <summary>
	/// Each level row has Label1 to Label4, and they are recolored together.
	/// </summary>
	int labelCount = 4;
	Dictionary<string,GameObject> tipsDict = new Dictionary<string, GameObject>();
	string showTip = "dailyBonus";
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
	void Init()
	{
		FindUI();
		SetUIContent();
		
		isClose = false;
		ShowUI();
	}

	void FindUI(){
		spProgress = rootNode.transform.FindChild("content/middle/vip_middle_level").GetComponent<UISlider>();
		labelPorgress = rootNode.transform.FindChild("content/middle/vip_middle_level/Label1").GetComponent<UILabel>();
		labelCurVip = rootNode.transform.FindChild("content/middle/vip_left_lable/Label2").GetComponent<UILabel>();
		spCurVip = rootNode.transform.FindChild("content/middle/vipstatus_current/vip_current").GetComponent<UISprite>();
		labelNextVip = rootNode.transform.FindChild("content/middle/vip_right_lable/Label2").GetComponent<UILabel>();
		spNextVip = rootNode.transform.FindChild("content/middle/vipstatus_next/vip_next").GetComponent<UISprite>();

		btnClose = rootNode.transform.FindChild("content/top/button_close").gameObject;
		btnMask = rootNode.transform.FindChild("mask").gameObject;
		btnBg = rootNode.transform.FindChild("content/floor/sign_bg").gameObject;
		
		maskTweenA = rootNode.transform.FindChild("mask").GetComponent<TweenAlpha>();
		contentTweenS = rootNode.transform.FindChild("content").GetComponent<TweenScale>();
		
		// Rows are found by the paths content/bottom/vip_1 to vip_N, where N is the VIP count. The
		// prefab needs a row for each level, or FindChild returns null and the following member
		// access throws.
		int length = DataMgr.GetVipCount();
		vipBgList.Clear();
		for(int i = 1;i <= length;i++){
			vipBgList.Add(rootNode.transform.FindChild("content/bottom/vip_"+i+"/vip_bg").gameObject);
		}
		vipPointLabels.Clear();
		for(int i = 1;i <= length;i++){
			vipPointLabels.Add(rootNode.transform.FindChild("content/bottom/vip_"+i+"/Label1").GetComponent<UILabel>());
		}
		dailyBonusLabels.Clear();
		for(int i = 1;i <= length;i++){
			dailyBonusLabels.Add(rootNode.transform.FindChild("content/bottom/vip_"+i+"/Label2").GetComponent<UILabel>());
		}
		hourlyBonusLabels.Clear();
		for(int i = 1;i <= length;i++){
			hourlyBonusLabels.Add(rootNode.transform.FindChild("content/bottom/vip_"+i+"/Label3").GetComponent<UILabel>());
		}
		coinsBonusLabels.Clear();
		for(int i = 1;i <= length;i++){
			coinsBonusLabels.Add(rootNode.transform.FindChild("content/bottom/vip_"+i+"/Label4").GetComponent<UILabel>());
		}
		
		
		// The string parameter tells OnBtnClick which control was hit.
		Util.AddClick(btnMask,OnBtnClick,"mask");
		Util.AddClick(btnBg,OnBtnClick,"bg");
		Util.AddClick(btnClose,OnBtnClick,"close");
		

	}

	void SetUIContent(){

		int curVip = PlayerInfoManager.Instance.PlayerInfo.VipLevel;
		long curVipPoint = PlayerInfoManager.Instance.PlayerInfo.VipPoint;
		Data.VipItem curItem = DataMgr.GetVipItem(curVip);
		Data.VipItem nextItem = DataMgr.GetVipItem(curVip + 1);
		spCurVip.spriteName = curItem.icon;
		labelCurVip.text = "YOUR STATUS:" + curItem.name;
		// No next item means the top level, so the bar is full and the next slot shows the
		// coming-soon sprite.
		if(nextItem == null){
			spProgress.value = 1;
			labelPorgress.text = string.Empty;
			spNextVip.spriteName = "vip_commingsoon";
			labelNextVip.text = "NEXT STATUS:???";
		}else{
			// Multiplying by 1f makes the division floating point, so 2500 of 10000 points gives
			// 0.25 rather than 0.
			spProgress.value = 1f * curVipPoint / nextItem.vipPoint;
			labelPorgress.text = Util.ConvertToFormatWithOut(curVipPoint.ToString()) + "/" + Util.ConvertToFormatWithOut(nextItem.vipPoint.ToString());
			spNextVip.spriteName = nextItem.icon;
			labelNextVip.text = "NEXT STATUS:" + nextItem.name;
		}

		for(int i = 1;i <= vipBgList.Count;i++){
			// Row i matches VIP level i, and only the current level's row shows its background and
			// yellow labels.
			if(curVip == i){
				vipBgList[i - 1].SetActive(true);
				for(int j = 1;j <= labelCount;j++){
					rootNode.transform.FindChild("content/bottom/vip_"+i+"/Label"+ j).GetComponent<UILabel>().color = yellowLabel;
				}
			}
				else{
				for(int j = 1;j <= labelCount;j++){
					rootNode.transform.FindChild("content/bottom/vip_"+i+"/Label"+ j).GetComponent<UILabel>().color = Color.white;
				}
				vipBgList[i - 1].SetActive(false);
			}

		}


		int length = DataMgr.GetVipCount();
		
		for (int i = 0; i < length; i++)
		{
			Data.VipItem item = DataMgr.GetVipItem(i + 1);
			if(item != null){
				vipPointLabels[i].text = Util.ConvertToFormatWithOut(item.vipPoint.ToString());
				dailyBonusLabels[i].text = (item.dailyBonus * 100f).ToString() + "%";
				hourlyBonusLabels[i].text = (item.hourlyBonus * 100f).ToString() + "%";
				// The coin bonus is shown including the base amount, so 0.5 shows as 150%, while
				// daily and hourly show the bonus alone, so 0.25 shows as 25%.
				coinsBonusLabels[i].text = ((item.coinBonus + 1) * 100f).ToString() + "%";
			}
			
		}

		
		
	}
	
	void ShowUI(){
		
		// Opening reuses OnAlphaFinished's non-closing branch.
		OnAlphaFinished();
	}
	void CloseUI(){
		EventDelegate.Add(contentTweenS .onFinished,OnScalseFinished);
		contentTweenS.PlayReverse();
	}
	void OnAlphaFinished(){
		if(isClose){
			LuaFramework.Manager.UIManager.Instance.Close("UI_Vip", false);
		}else{
			// The content starts at 0.001 scale so the forward tween grows it from almost nothing.
			contentTweenS.transform.localScale = new Vector3(0.001f,0.001f,1);
			contentTweenS.gameObject.SetActive(true);
			
			contentTweenS.PlayForward();
			// On the opening play OnScalseFinished does nothing, since isClose is still false.
			EventDelegate.Add(contentTweenS .onFinished,OnScalseFinished);
			
		}
	}
	/// <summary>
	/// Only a closing reverse play leads on to closing the UI.
	/// </summary>
	void OnScalseFinished(){
		if(isClose)
			OnAlphaFinished();
	}

	void OnHitTipView(){
		// Hides each tip object stored in tipsDict.
		foreach(KeyValuePair<string,GameObject> item in tipsDict){
			item.Value.SetActive(false);
		}
	}
	void OnBtnClick(GameObject go,object param)
	{
		switch (param.ToString()) {
		case "close":
				
			MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
				isClose = true;
				CloseUI();
			break;
		// Mask clicks, and bg clicks through default, do nothing; only close acts.
		case "mask":		

				break;
		default:
				break;
		}
	}
}
