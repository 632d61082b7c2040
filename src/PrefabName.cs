/// <summary>
/// Constant names of UI prefabs, mostly in the form Empty_UI_&lt;view&gt;, while the entries from
/// DailyMission on drop the Empty_ prefix. A Data.PrefabName class with instance fields shares this
/// name, and code inside namespace Data binds to that type.
/// </summary>
public class PrefabName{
    public const string Center = "Empty_UI_Center";
    public const string Section = "Empty_UI_Section";
    public const string Bonus = "Empty_UI_Bonus";
    public const string Help = "Empty_UI_Help";
    public const string Set = "Empty_UI_Set";
    public const string Sign = "Empty_UI_Sign";
    public const string Login = "Empty_UI_Login";
    public const string Store = "Empty_UI_Store";
    public const string Feedback = "Empty_UI_Feedback";
    public const string BigWin = "Empty_UI_BigWin";
    public const string LevelUp = "Empty_UI_Level";
    public const string Freespin = "Empty_UI_Freespin";
    public const string FreespinOver = "Empty_UI_FreespinOver";
    public const string PigView = "Empty_UI_PigView";
    public const string Vip = "Empty_UI_Vip";
    /// <summary>
    /// From here on the values equal the matching UIName values, except for StoreBuyFinish and
    /// Dialog.
    /// </summary>
    public const string DailyMission = "UI_Daily_Mission";
    public const string DailyMissionPop = "UI_Daily_Mission_Pop";
    public const string StoreBuyFinish = "UI_Store_Buy_Finish";
    public const string VipLevelUp = "UI_Vip_LevelUp";
    /// <summary>
    /// Dialog is "UI_leavenow" here but "UI_Dialog" in UIName, so the two classes give different
    /// names for this view.
    /// </summary>
    public const string Dialog = "UI_leavenow";
    public const string Mailbox = "UI_Mailbox";
    public const string Paytable = "UI_Paytable";
    public const string CommonDialog = "UI_Common_Dialog";
    public const string RateUS = "UI_Rateus";
    public const string RateUs_Agree = "UI_Rateus_Agree";
    public const string Sales = "UI_Sales";
}
