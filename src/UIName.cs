/// <summary>
/// String constants naming UI views, mostly in the form UI_&lt;view&gt;, and PrefabName pairs many
/// of them with an Empty_ prefixed prefab name.
/// </summary>
public class UIName
{
    public const string Center = "UI_Center";
    public const string Section = "UI_Section";
    public const string Bonus = "UI_Bonus";
    public const string Help = "UI_Help";
    public const string Set = "UI_Set";
    public const string Sign = "UI_Sign";
    /// <summary>
    /// The value is "UILogin", without the underscore of the UI_ form its neighbours use.
    /// </summary>
    public const string Login = "UILogin";
    public const string FeedBack = "UI_Feedback";
    public const string BigWinView = "UI_BigWin";
    public const string LevelUp = "UI_Level";
    public const string Freespin = "UI_Freespin";
    public const string FreespinOver = "UI_FreespinOver";
    public const string Dialog = "UI_Dialog";
    public const string Mailbox = "UI_Mailbox";
    /// <summary>
    /// PigView is "UI_Piggybank" and Store is "UI_Coinsshop", while the same-named PrefabName
    /// entries use PigView and Store.
    /// </summary>
    public const string PigView = "UI_Piggybank";
    /// <summary>
    /// UIPaytable and Paytable both hold "UI_Paytable", so either constant selects the same view.
    /// </summary>
    public const string UIPaytable = "UI_Paytable";
    public const string Vip = "UI_Vip";
    public const string Store = "UI_Coinsshop";
    public const string DailyMission = "UI_Daily_Mission";
    public const string DailyMissionPop = "UI_Daily_Mission_Pop";
    public const string StoreBuyFinish = "UI_Coinsshop_Complete";
    public const string VipLevelUp = "UI_Vip_LevelUp";
    public const string Paytable = "UI_Paytable";
    public const string CommonDialog = "UI_Common_Dialog";
    public const string RateUs = "UI_Rateus";
    public const string RateUs_Agree = "UI_Rateus_Agree";
    public const string Sales = "UI_Sales";
}
