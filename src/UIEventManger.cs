/*
 * Registers every view type with the UIManager singleton, each under a pair of string names, in
 * one static call. RegisterViewEvent has to run before any code opens one of these views by name.
 * UISliderCell, for example, opens "UI_Rateus" and "UI_Coinsshop" through ShowUIOld with the first
 * string of the matching registration below. The second string sometimes repeats the first and
 * sometimes differs, as for DialogView.
 */
using UnityEngine;
using LuaFramework;
using LuaFramework.Manager;

public class UIEventManger
{
	/// <summary>
	/// Each call binds the generic view type to its two names. Opening a name before its
	/// registration has run cannot use the binding made here.
	/// </summary>
	public static void RegisterViewEvent()
	{
        // The first argument is the name other code passes to UIManager.ShowUIOld, as UISliderCell
        // does with "UI_Coinsshop" for StoreView.
        UIManager.Instance.RegisterUI<CenterView>("UI_Center", "Empty_UI_Center");
        UIManager.Instance.RegisterUI<SectionView>("UI_Section", "Empty_UI_Section");
        UIManager.Instance.RegisterUI<BonusView>("UI_Bonus", "Empty_UI_Bonus");
        UIManager.Instance.RegisterUI<HelpView>("UI_Help", "Empty_UI_Help");
        UIManager.Instance.RegisterUI<SetView>("UI_Set", "Empty_UI_Set");
        UIManager.Instance.RegisterUI<SignView>("UI_Sign", "Empty_UI_Sign");

        UIManager.Instance.RegisterUI<LoginView>("UILogin", "Empty_UI_Login");
        UIManager.Instance.RegisterUI<FeedBackView>("UI_Feedback", "Empty_UI_Feedback");
        UIManager.Instance.RegisterUI<BigWinView>("UI_BigWin", "Empty_UI_BigWin");
        UIManager.Instance.RegisterUI<LevelUpView>("UI_Level", "Empty_UI_Level");
       
        UIManager.Instance.RegisterUI<FreeSpinView>("UI_Freespin", "Empty_UI_Freespin");
        UIManager.Instance.RegisterUI<FreespinOverView>("UI_FreespinOver", "Empty_UI_FreespinOver");
        UIManager.Instance.RegisterUI<PigView>("UI_Piggybank", "Empty_UI_PigView");
        UIManager.Instance.RegisterUI<VipView>("UI_Vip", "Empty_UI_Vip");
        UIManager.Instance.RegisterUI<StoreView>("UI_Coinsshop", "Empty_UI_Store");
        UIManager.Instance.RegisterUI<DailyMissionView>("UI_Daily_Mission", "UI_Daily_Mission");
        UIManager.Instance.RegisterUI<DailyMissionPopView>("UI_Daily_Mission_Pop", "UI_Daily_Mission_Pop");
        
        
        
        UIManager.Instance.RegisterUI<StoreBuyFinishView>("UI_Coinsshop_Complete", "UI_Store_Buy_Finish");
        UIManager.Instance.RegisterUI<VipLevelUpView>("UI_Vip_LevelUp", "UI_Vip_LevelUp");
        UIManager.Instance.RegisterUI<DialogView>("UI_Dialog", "UI_leavenow");
		
		UIManager.Instance.RegisterUI<MailboxView>("UI_Mailbox", "UI_Mailbox");
		UIManager.Instance.RegisterUI<PaytableView>("UI_Paytable", "UI_Paytable");
		UIManager.Instance.RegisterUI<CommonDialogView>("UI_Common_Dialog", "UI_Common_Dialog");

		UIManager.Instance.RegisterUI<RateUsView>("UI_Rateus", "UI_Rateus");
		UIManager.Instance.RegisterUI<RateUs_AgreeView>("UI_Rateus_Agree", "UI_Rateus_Agree");
    }
}
