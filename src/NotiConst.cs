/// <summary>
/// String constants used as notification names, UI and user-data keys, and sound asset paths,
/// grouped by use. Each value is the exact text that senders and listeners compare, and string
/// comparison is case-sensitive, so the spelling and casing of the value matters, not the constant
/// name. StartUpCommand registers SocketCommand under the literal "DispatchMessage" rather than
/// through DISPATCH_MESSAGE, so that literal and the constant's value must stay equal.
/// </summary>
public class NotiConst {
    public const string START_UP = "StartUp";
    //网络消息
    public const string DISPATCH_MESSAGE = "DispatchMessage";
    //资源更新
    public const string UPDATE_MESSAGE = "UpdateMessage";
    /// <summary>
    /// The update group keeps the PascalCase form of UPDATE_MESSAGE, so every value here starts
    /// with "Update".
    /// </summary>
    public const string UPDATE_EXTRACT = "UpdateExtract";
    public const string UPDATE_NET_EXTRACT = "UpdateNetExtract";
    public const string UPDATE_DOWNLOAD = "UpdateDownload";
    public const string UPDATE_PROGRESS = "UpdateProgress";
    public const string UPDATE_PROGRESSVALUE = "UpdateProgressValue";
    public const string UPDATE_SHOW = "UpdateShow";
    public const string UPDATE_CLOSE = "UpdateClose";
    public const string UPDATE_LOAD_PERCENT = "UpdateLoadPercent";

    /// <summary>
    /// Wheel lifecycle names use PascalCase, while the wheel_event_ and wheel_effect_ groups below
    /// use lower case, so a listener must copy the exact form of each group.
    /// </summary>
    public const string WHEEL_START = "WheelStart";
    public const string WHEEL_END = "WheelEnd";
    public const string WHEEL_FINISH = "WheelFinish";
    public const string WHEEL_WIN = "WheelWin";
    public const string WHEEL_MOVE = "WheelMove";
    public const string WHEEL_BONUS = "WheelBonus";
    public const string WHEEL_BIGWIN = "WheelBigWin";

    /// <summary>
    /// This value is "Wheel_event_Close", mixed case unlike its lower-case neighbours, so a handler
    /// matching "wheel_event_close" would not see it under an ordinal comparison.
    /// </summary>
    public const string WHEEL_EVENT_CLOSE = "Wheel_event_Close";
    public const string WHEEL_EVENT_START_ROLL = "wheel_event_start_roll";
    public const string WHEEL_EVENT_STOP_ROLL = "wheel_event_stop_roll";
    public const string WHEEL_EVENT_STOP_SPRING = "wheel_event_stop_spring";
    public const string WHEEL_EVENT_START_SPRING = "wheel_event_start_spring"; 
    public const string WHEEL_EVENT_WIN = "wheel_event_win";   

    public const string WHEEL_EFFECT_LITTLE = "wheel_effect_little";
    public const string WHEEL_EFFECT_BIGWIN = "wheel_effect_bigwin";
    public const string WHEEL_EFFECT_SPECIAL = "wheel_effect_special";
    public const string WHEEL_EFFECT_ROLLING = "wheel_effect_rolling";
    public const string WHEEL_EFFECT_STAND = "wheel_effect_stand";
    public const string WHEEL_EFFECT_SPECIAL_TRIGGER = "wheel_effect_special_trigger";
    public const string WHEEL_EFFECT_UNIVERSAL = "wheel_effect_universal";
    /// <summary>
    /// The item states share the wheel_ prefix with the effect states above but use wheel_item_, so
    /// a prefix match on "wheel_effect_" does not include them.
    /// </summary>
    public const string WHEEL_ITEM_SHOW = "wheel_item_show";
    public const string WHEEL_ITEM_HIDE = "wheel_item_hide";
    public const string WHEEL_ITEM_NORMAL = "wheel_item_normal";
    public const string WHEEL_ITEM_BLACK = "wheel_item_black";
    public const string WHEEL_ITEM_BLUR = "wheel_item_blur";
    /// <summary>
    /// These two use a Capitalised_Word form and GOLD_PLUG_ANIM a lower-case one, so each must be
    /// matched exactly as written.
    /// </summary>
    public const string BONUS_FINISH = "Bonus_Finish";
    public const string BIGWIN_FINISH = "BigWin_Finish";
    public const string GOLD_PLUG_ANIM = "gold_plug_anim";

    //用户财富
    public const string USER_GOLD = "gold";
    public const string USER_GEMS = "gems";
    public const string USER_LEVEL = "level";
    public const string USER_WIN = "win";
    public const string USER_BET = "bet";
    public const string USER_EXP = "exp";
    public const string USER_FSPIN = "freespin";
    public const string USER_RATEUS = "rateus";

    //UI控制
    public const string UI_LOGIN = "ui_login";
    public const string UI_SIGN = "ui_sign";
    /// <summary>
    /// The value is "level_up", without the ui_ prefix that its neighbours use.
    /// </summary>
    public const string UI_LEVEL_UP = "level_up";
    public const string UI_Mail = "ui_mail";
    /// <summary>
    /// The constant name says refresh but the value is "ui_mission_complete", and listeners match
    /// on the value.
    /// </summary>
    public const string UI_MISSION_REFRESH = "ui_mission_complete";
    /// <summary>
    /// These two values carry no ui_ prefix and no underscores: "musiceffect" and "soundeffect".
    /// </summary>
    public const string UI_MUSIC_EFFECT = "musiceffect";
    public const string UI_SOUND_EFFECT = "soundeffect";

    //声音效果
    public const string BTN_AUTOSPIN = "pkg_sound_scene/btn_autospin";
    /// <summary>
    /// Sound entries are folder-qualified paths: this block lives under pkg_sound_scene/ and the
    /// block from BG_MAIN on under pkg_sound_common/, so moving a clip between packages means
    /// editing its prefix here.
    /// </summary>
    public const string SOUND_INCREASE_BET = "pkg_sound_scene/increase_bet";
    public const string SOUND_DECREASE_BET = "pkg_sound_scene/decrease_bet";
    public const string MUSIC_WHEEL_RUN = "pkg_sound_scene/respin_freespin_run";
    public const string MUSIC_WHEEL_STOP = "pkg_sound_scene/wheel_stop";
    public const string MUSIC_WHEEL_FAST = "pkg_sound_scene/reel_run_fast";

    public const string MP3_DIALY_WHEEL = "pkg_sound_scene/daily-wheel-spin";
    public const string RUN_MACHINE = "pkg_sound_scene/runwheel_machine";
    public const string SOUND_FREESPIN_START = "pkg_sound_scene/freespin";
    public const string MP3_BONUS_WHEEL1 = "pkg_sound_scene/duang1";
    public const string MP3_BONUS_WHEEL2 = "pkg_sound_scene/duang2";
    public const string MP3_BONUS_WHEEL3 = "pkg_sound_scene/duang3";
    public const string SOUND_BIGWIN_END = "pkg_sound_scene/bigwin_freespin_end";
    public const string SOUND_GOLDFROMSKY = "pkg_sound_scene/GoldFromSky";

    public const string BG_MAIN = "pkg_sound_common/main_bg";
    public const string SOUND_PIG_SPLIT = "pkg_sound_common/pig_split";
    public const string SOUND_PIG_BOOM = "pkg_sound_common/pig_boom";
    public const string SOUND_PIG_SHAKE = "pkg_sound_common/pig_shake";
    public const string SOUND_ADD_COIN = "pkg_sound_common/coins_roll_normal";
    public const string SOUND_COLLECT_BTN = "pkg_sound_common/collectBtn";
    public const string MP3_LEVELUP = "pkg_sound_common/EXP_levelup";
    public const string MP3_VIP_LEVELUP = "pkg_sound_common/VIP_levelup";
    public const string BTN_CLICK = "pkg_sound_common/btn_click";
    public const string HOURLY_BONUS = "pkg_sound_common/hourlybonus";
    public const string SOUND_DAILYBONUS_FIRSTNUMBER = "pkg_sound_common/dailybonus_firstnumber";
    public const string SOUND_DAILYBONUS_SECONDNUMBER = "pkg_sound_common/dailybonus_secondnumber";
    /// <summary>
    /// These three store results carry no package-path prefix, unlike the sound paths around them.
    /// </summary>
    public const string STORE_BUY_SUCCESS = "store_buy_success";
    public const string STORE_BUY_FAILED = "store_buy_failed";
    public const string STORE_AFTER_BUY_SUCCESS = "store_after_buy_success";
    //聊天
    public const string USER_LOGIN_MSG = "user_login_msg";
    public const string USER_EXIT_MSG = "user_exit_msg";
    public const string USER_INVITE_MSG = "user_invite_msg";
    public const string USER_IMAGE_MSG = "user_image_msg";
    /// <summary>
    /// The NET_RES_ values switch to PascalCase starting with "Res", and NET_RES_DelMail keeps
    /// mixed case in its constant name as well.
    /// </summary>
    public const string NET_RES_SPIN = "ResSpin";
    public const string NET_RES_REWARD = "ResReward";
    public const string NET_RES_RECEIVE = "ResReceive";
    public const string NET_RES_TOTALREWARD = "ResTotalReward";
    public const string NET_RES_TOTALMAIL = "ResTotalMail";
    public const string NET_RES_DelMail = "ResDelMail";

    public const string UI_SECTION_CLOSE = "ui_section_close";
}
