/*
 * Drives a slot-machine scene view: it turns button clicks and presses into spins, charges the bet
 * and walks each finished spin through a chain of messages it sends to itself. A spin starts in
 * OnOnceSpin or OnFreeSpin. When the wheels stop, CheckBonus sends Bonus_Finish to CheckBigWin.
 * Without a big win, CheckBigWin sends BigWin_Finish to CheckLevelUp and gold_plug_anim to
 * PlayCoinPlugAnimation, and CheckLevelUp then sends level_up to DoResult, which schedules the
 * next auto spin and reports the win to the tournament server. The flags mIsRolling, mIsCanSpin,
 * mIsAutoSpin and mIsFreeSpin are shared by these steps and by the per-frame press check, and they
 * decide whether a press starts a spin, stops one or is ignored. Message handling and the timer
 * are active only between AfterShowUI and BeforeCloseUI, while TweenInfo carries the
 * experience-bar animation that Update steps each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaFramework;
using LuaFramework.Manager;

/// <summary>
/// Registered both as a message receiver (OnMessage) and as a timer target (TimerUpdate). Unity
/// also calls its Update each frame and runs its coroutines, so StopAllCoroutines in DoResult
/// cancels every pending wait started here.
/// </summary>
public class SectionView : AppView, ITimerBehaviour, IUIView
{
    private const string TAG = "SectionView";
    /// <summary>
    /// Set in AfterShowUI before Init, which reads its UISection component.
    /// </summary>
    private UIManager.UINode mRootNode; //UI节点
    private UISection mSection;
    /// <summary>
    /// Cleared when a press stops rolling wheels early. Only OnWaitStart, OnCanSpinTime or Init set
    /// it back to true, and until then presses do not reach StartSpin.
    /// </summary>
    private bool mIsCanSpin = true;

    private bool mIsFreeSpin;
    private bool mIsAutoSpin;

    private bool mIsRolling;
    /// <summary>
    /// Gates the per-frame press check. It is true only between AfterShowUI and BeforeCloseUI.
    /// </summary>
    private bool mIsCheckSpin;

    private bool mIsPress;
    /// <summary>
    /// True once the current press has started a spin, so one press or hold starts at most one
    /// spin. Each new press resets it.
    /// </summary>
    private bool mIsLunch;
    /// <summary>
    /// Hold threshold, compared against differences of GameTime.timeL. A press held longer starts
    /// auto spin, and a shorter one starts a single spin.
    /// </summary>
    private long mLongTimer = 1000;

    private bool mIsLevelUp;
    /// <summary>
    /// Gold and VIP points for all levels gained by the last RefreshExp, held until CheckLevelUp
    /// pays them out and zeroes them.
    /// </summary>
    private long mTotalReward;
    private long mTotalVipPts;
    /// <summary>
    /// GameTime.timeL value at the moment of the last press.
    /// </summary>
    private long mStartTimer;
    private Slots.EffectPool effectPool;
    private Slots.EffectBase effectBase;
    private TweenInfo tweenExpInfo;
    private TimerInfo mTimerInfo;
    /// <summary>
    /// Counts TimerUpdate calls between network checks.
    /// </summary>
    private int mNetCountTimer = 0;

    public enum SpinState
    {
        SPIN_IDLE = 0,
        SPIN_FREE,
        SPIN_AUTO,
    }

    #region AppView
    /// <summary>
    /// Receives only the names listed in MessageList. Several cases are steps of the post-spin
    /// chain that this class sends to itself through AppFacade, so renaming a message means
    /// changing both the sender and this switch.
    /// </summary>
    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        object body = message.Body;
        switch (name)
        {
            case "gold":
                {
                    if(mSection != null)
                    {
                        mSection.UpdateCoinContent();
                    }
                }
                break;
            case "level":
                {
                    mSection.UpdateLevelContent(PlayerInfoManager.Instance.PlayerInfo.Level);
                }
                break;
            case "Bonus_Finish":
                {
                    CheckBigWin();
                    break;
                }
            case "BigWin_Finish":
                {
                    CheckLevelUp();
                    break;
                }
            case "gold_plug_anim":
                {
                    PlayCoinPlugAnimation();
                    break;
                }
            case "level_up":
                {
                    DoResult();
                    break;
                }
            case "ResSpin":
                {
                    // Tournament spin response, answering the Spin request sent at the end of
                    // DoResult.
                    var info = (Tournament.Protocol.SpinResp)body;
                    if(mSection == null)
                    {
                        return;
                    }
                    mSection.UpdateTournamentUI(info);
                    PlayerInfoManager.Instance.PlayerInfo._gateInfo.RewardTournamentID = info.tournamentid;
                    // In the waiting-to-begin state the player's own entry is found by udid, and a
                    // non-positive rank is passed to the daily mission as int.MaxValue: rank 0
                    // becomes 2147483647, while rank 3 stays 3.
                    if (info.errorCode == 1 && info.statusCode == (int)Data.TournamentStatus.WAIT_TO_BEGIN)
                    {
                        foreach (var item in info.ranks)
                        {
                            if(item.udid == PlayerInfoManager.Instance.PlayerInfo.Udid)
                            {
                                int rank = int.MaxValue;
                                if(item.rank > 0)
                                {
                                    rank = (int)item.rank;
                                }
                                PlayerInfoManager.Instance.PlayerInfo._missionInfo.UpdateDailyMission(Data.DailyMissionType.TournamentRank, rank);
                            }
                        }
                    }

                    // Profile and image requests are only sent for ids not cached yet. Empty ids
                    // and "-1" are skipped for both requests, as in the ranks loop.
                    foreach (var obj in info.topRanks)
                    {
                        if(!obj.facebookId.Equals(String.Empty) && !obj.facebookId.Equals("-1"))
                        {
                            if(!PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsContainUser(obj.facebookId))
                            {
                                APIMgr.FacebookUser(obj.facebookId);
                            }

                            if (!PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsContainsID(obj.facebookId))
                            {
                                APIMgr.FacebookImage(obj.facebookId);
                            }
                        }
                    }
                    foreach (var rank in info.ranks)
                    {
                        if(!rank.facebookId.Equals("-1") && !rank.facebookId.Equals(String.Empty))
                        {
                            if(!PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsContainUser(rank.facebookId))
                            {
                                APIMgr.FacebookUser(rank.facebookId);
                            }
                            if (!PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsContainsID(rank.facebookId))
                            {
                                APIMgr.FacebookImage(rank.facebookId);
                            }
                        }
                    }
                    break;
                }
            case "ResTotalReward":
                {
                    var info = (Tournament.Protocol.TotalRewardResp)body;
                    break;
                }
            case "ui_section_close":
                {
                    // A close request during free spins is ignored, and OnCloseUI also refuses
                    // while free spins run.
                    if(mIsFreeSpin)
                    {
                        return;
                    }
                    OnCloseUI();
                    break;
                }
        }
    }
    /// <summary>
    /// Rebuilt on each read. The same names are registered in AfterShowUI and removed in
    /// BeforeCloseUI, so a new case in OnMessage is only reached once its name is added here.
    /// </summary>
    List<string> MessageList
    {
        get
        {
            List<string> list = new List<string>();
            list.Add("gold");
            list.Add("level");
            list.Add("Bonus_Finish");
            list.Add("BigWin_Finish");
            list.Add("gold_plug_anim");
            list.Add("level_up");
            list.Add("ResSpin");
            list.Add("ResTotalReward");
            list.Add("ui_section_close");
            return list;
        }
    }

    #region IUIView Implementation
    public void BeforeShowUI(UIManager.UINode node)
    {
    }
    /// <summary>
    /// Registration comes before Init so that the gold and level messages Init sends are already
    /// received here. The timer is added last, after mSection exists, because TimerUpdate reads it.
    /// </summary>
    public void AfterShowUI(UIManager.UINode node)
    {
        mIsCheckSpin = true;
        RegisterMessage(this, MessageList);
        effectPool = new Slots.EffectPool();
        mRootNode = node;
        Init();
        mTimerInfo = new TimerInfo(TAG, this);
        TimerMgr.AddTimerEvent(mTimerInfo);
    }
    /// <summary>
    /// Stops messages, the timer and the press check. Coroutines that are already running are not
    /// stopped here.
    /// </summary>
    public void BeforeCloseUI(UIManager.UINode node)
    {
        RemoveMessage(this, MessageList);
        TimerMgr.RemoveTimerEvent(mTimerInfo);
        mIsCheckSpin = false;
    }
    public void AfterCloseUI(UIManager.UINode node)
    {
    }
    #endregion
    #endregion
    /// <summary>
    /// Needs mRootNode set first. Screens with width/height under 1.5 count as low: 1024x768 gives
    /// 1.33 (low), while 1920x1080 gives 1.78 (not low).
    /// </summary>
    void Init()
    {
        DataMgr.CalculateNearBet();
        RecordMgr.Init();
        mSection = mRootNode.gameObject.GetComponent<UISection>();

        float ratio = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
        bool isLow = ratio < 1.5f ? true : false;
        Data.Section curSection = DataMgr.GetSection();
        mSection.Init(isLow, curSection,
            new System.Action<GameObject, object>(OnClickEvent),
            new System.Action<GameObject, object, bool>(OnLongClickEvent));
        // Wheel data is built from the two transforms the body passes back. Only after that
        // finishes is the section's bottom texture, named sectionPath plus _matter, loaded and
        // applied.
        mSection.GetUISectionBody().SetCameraView((Transform trans1,Transform trans2)=> {
            WheelMgr.InitWheelData( trans1, trans2, () => {
                var bottomBg = WheelMgr.LoadAsset<Texture2D>(DataMgr.GetSection().sectionPath + "_matter", typeof(Texture2D));
                mSection.GetUISectionBody().UpdateTextureBg(bottomBg);
            } );
        });
        // Handled by this view's own OnMessage, which refreshes the coin and level displays.
        AppFacade.Instance.SendMessageCommand("gold", string.Empty);
        AppFacade.Instance.SendMessageCommand("level", string.Empty);
        InitExp();
        PlayerInfoManager.Instance.PlayerInfo.IsInSection = true;

        mIsCanSpin = true;

        mIsFreeSpin = false;
        mIsAutoSpin = false;

        mIsRolling = false;
        mIsPress = false;
        mIsLunch = false;

        // Free-spin winnings restart at zero on each entry into the section.
        PlayerInfoManager.Instance.PlayerInfo._gateInfo.FreespinTotalCoins = 0;
    }

    /// <summary>
    /// Runs each frame: the press check, then one step of the experience tween. Util.TweenValue
    /// advances mStartVal toward mTargetVal through refs and clears mIsBegin when it finishes,
    /// which hides the tween.
    /// </summary>
    void Update()
    {
        if (mIsCheckSpin)
        {
            UpdateCheckLongSpin();
        }

        if (tweenExpInfo != null && tweenExpInfo.mIsBegin)
        {
            mSection.ShowExpTween(true);
            Util.TweenValue(tweenExpInfo.mTargetVal, tweenExpInfo.mStepVal, ref tweenExpInfo.mStartVal,
                ref tweenExpInfo.mIsBegin, 
                ref tweenExpInfo.mIsLevelUp,
                ref tweenExpInfo.mRoundCount);
            mSection.UpdateExpContent(tweenExpInfo.mStartVal);
            if (tweenExpInfo.mIsLevelUp)
            {
                // While the bar wraps through gained levels, the shown level is Level minus
                // mRoundCount, so the display follows mRoundCount as TweenValue changes it.
                mSection.UpdateLevelContent(PlayerInfoManager.Instance.PlayerInfo.Level - tweenExpInfo.mRoundCount);
            }
            if (!tweenExpInfo.mIsBegin)
            {
                mSection.ShowExpTween(false);
            }
            
        }
    }

    /// <summary>
    /// Decides each frame what a press does. Held past mLongTimer, it switches auto spin on and
    /// starts a spin, retrying every frame while mIsCanSpin is false. Released within mLongTimer of
    /// the press, it starts one spin. A release after the threshold that did not start an auto spin
    /// starts nothing.
    /// </summary>
    public void UpdateCheckLongSpin()
    {
        if (mIsPress)
        {
            if (LuaFramework.GameBase.GameTime.timeL - mStartTimer > mLongTimer && !mIsLunch)
            {
                // The auto button lights as soon as the threshold passes, even when the spin
                // itself must wait for mIsCanSpin.
                mSection.SetAutoSpinButton(true);
                if (mIsCanSpin)
                {
                    MusicMgr.PlaySoundEffect("pkg_sound_scene/btn_autospin");
                    mIsAutoSpin = true;
                    StartSpin();
                    mIsLunch = true;
                }
            }
        }
        else
        {
            if (LuaFramework.GameBase.GameTime.timeL - mStartTimer <= mLongTimer)
            {
                if (!mIsLunch)
                {
                    mIsLunch = true;
                    mSection.SetAutoSpinButton(false);
                    if (mIsCanSpin)
                    {
                        // During free spins the release keeps mIsAutoSpin, so the free spins go on
                        // by themselves.
                        if (!mIsFreeSpin)
                        {
                            mIsAutoSpin = false;
                        }
                        StartSpin();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called after CalculateRecord, so the record is current. In a free-spin section during free
    /// spins the counter shows the spins left after this one, e.g. CurrFreespinTimes 5 shows 4;
    /// otherwise the win field is cleared. All paylines are hidden either way.
    /// </summary>
    void ResetUIEffect()
    {
        if (DataMgr.GetSection().isFreespin && RecordMgr.IsCurrFreespin)
        {
            mSection.GetUISectionScore().UpdateFreespin("" + (RecordMgr.CurrFreespinTimes - 1));
        }
        else
        {
            mSection.GetUISectionScore().UpdateWinContent("0");
        }
        mSection.GetUISectionBody().UpdatePaylineState(false);
    }

    /// <summary>
    /// Press and release handler from UISection. A press records the start time and rearms
    /// mIsLunch, and UpdateCheckLongSpin acts on both.
    /// </summary>
    void OnLongClickEvent(GameObject go, object param,bool state)
    {
        mIsPress = state;
        if (mIsPress)
        {
            mIsLunch = false;
            mStartTimer = LuaFramework.GameBase.GameTime.timeL;
        }
    }

    /// <summary>
    /// The view can only close once the wheels have stopped and no free spins remain.
    /// </summary>
    void OnCloseUI()
    {
        if (WheelMgr.IsOver && !mIsFreeSpin)
        {
            StartCoroutine(CloseDelay());
        }
    }

    /// <summary>
    /// Stops auto spin and sounds and leaves the section. Over the next two frames it unloads the
    /// current gate's asset bundle plus the scene effect and sound bundles, then loads the Lobby
    /// scene.
    /// </summary>
    IEnumerator CloseDelay()
    {
        mIsAutoSpin = false;
        MusicMgr.StopSoundEffect("pkg_sound_common/coins_roll_normal",false);
        MusicMgr.StopSoundEffect("pkg_sound_common/EXP_levelup",false);
        PlayerInfoManager.Instance.PlayerInfo.IsInSection = false;
        mSection.SetAutoSpinButton(false);
        mSection.GetUISectionTour().OnCloseUI();
        AppFacade.Instance.SendMessageCommand("UpdateShow", UpdateView.ShowType.Normal);
        yield return null;
        var abName = PlayerInfoManager.Instance.PlayerInfo._gateInfo._curGateItem._baseInfo.res.assetBundle;
        AssetBundles.AssetBundleManager.Instance.UnloadAssetBundle(abName);
        AssetBundles.AssetBundleManager.Instance.UnloadAssetBundle("pkg_effect_scene");
        AssetBundles.AssetBundleManager.Instance.UnloadAssetBundle("pkg_sound_scene");
        yield return null;
        SceneMgr.BeginLoadScene("Lobby");
    }

    /// <summary>
    /// param is the clicked button's name, and every button except panel plays the click sound.
    /// </summary>
    void OnClickEvent(GameObject go, object param)
    {
        if(param.ToString() != "panel")
        {
            MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        }
        switch (param.ToString())
        {
            case "back":
                {
                    OnCloseUI();
                    break;
                }
            case "topBuy":
                {
                    Debug.Log("topBuy click");
                    UIManager.Instance.ShowUIOld("UI_Coinsshop", UIDepthType.Default, false, null, false);
                    break;
                }
            case "pig":
                {
                    UIManager.Instance.ShowUIOld("UI_Piggybank", UIDepthType.Default, false, null, false);
                    break;
                }
            case "set":
                {
                    Debug.Log("set click");
                    UIManager.Instance.ShowUIOld("UI_Set", UIDepthType.Default, false, null, false);
                    break;
                }
            case "help":
                {
                    Debug.Log("help click");
                    UIManager.Instance.ShowUIOld("UI_Paytable", UIDepthType.Default, false, null, false);
                    break;
                }
            case "sub":
                {
                    if(!WheelMgr.IsOver)
                    {
                        return;
                    }
                    // The bet index wraps: decreasing from 0 jumps to the max index, and
                    // increasing from the max goes back to 0. Bet changes are refused while the
                    // wheels are rolling.
                    if (PlayerInfoManager.Instance.PlayerInfo._gateInfo.CurBetIndex == 0)
                    {
                        PlayerInfoManager.Instance.PlayerInfo._gateInfo.CurBetIndex = DataMgr.GetMaxBetInex();
                    }
                    else
                    {
                        PlayerInfoManager.Instance.PlayerInfo._gateInfo.CurBetIndex = PlayerInfoManager.Instance.PlayerInfo._gateInfo.CurBetIndex - 1;
                    }
                    mSection.GetUISectionScore().UpdateBetContent(PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetCurBet().ToString());
                    MusicMgr.PlaySoundEffect("pkg_sound_scene/decrease_bet");
                    break;
                }
            case "add":
                {
                    if(!WheelMgr.IsOver)
                    {
                        return;
                    }
                    if (PlayerInfoManager.Instance.PlayerInfo._gateInfo.CurBetIndex == DataMgr.GetMaxBetInex())
                    {
                        PlayerInfoManager.Instance.PlayerInfo._gateInfo.CurBetIndex = 0;
                    }
                    else
                    {
                        PlayerInfoManager.Instance.PlayerInfo._gateInfo.CurBetIndex = PlayerInfoManager.Instance.PlayerInfo._gateInfo.CurBetIndex + 1;
                    }
                    mSection.GetUISectionScore().UpdateBetContent(PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetCurBet().ToString());
                    MusicMgr.PlaySoundEffect("pkg_sound_scene/increase_bet");
                    break;
                }
            case "bottomBuy":
                {
                    UIManager.Instance.ShowUIOld("UI_Coinsshop", UIDepthType.Default, false, null, false);
                    Debug.Log("buy click");
                    break;
                }
            case "max":
                {
                    if(!WheelMgr.IsOver)
                    {
                        return;
                    }
                    Debug.Log("max click");
                    PlayerInfoManager.Instance.PlayerInfo._gateInfo.CurBetIndex = DataMgr.GetMaxBetInex();
                    Debug.Log(DataMgr.GetMaxBetInex());
                    mSection.GetUISectionScore().UpdateBetContent(PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetCurBet().ToString());
                    MusicMgr.PlaySoundEffect("pkg_sound_scene/increase_bet");
                    break;
                }
            case "panel":
                {
                    mSection.GetUISectionTour().GetTourRank().CloseUI();
                    break;
                }
        }
    }

    /// <summary>
    /// With auto on, either a free spin or a paid spin is chosen, and any pending OnWaitStart is
    /// cancelled by name so that the delayed auto spin does not also fire. The name matches only
    /// coroutines started with the string form, as in DoResult.
    /// </summary>
    void StartSpin()
    {
        if (mIsAutoSpin)
        {
            if (mIsFreeSpin)
            {
                OnFreeSpin();
            }
            else
            {
                OnOnceSpin();
            }
            StopCoroutine("OnWaitStart");
        }
        else
        {
            OnOnceSpin();
        }
    }

    /// <summary>
    /// Free spins skip the gold and experience steps of OnOnceSpin. Auto is cleared when the record
    /// has no next free spin. A call while rolling stops the wheels early instead and blocks spins
    /// until mIsCanSpin is restored.
    /// </summary>
    void OnFreeSpin()
    {
        if (!RecordMgr.IsNextFreespin)
        {
            mIsAutoSpin = false;
        }
        if (mIsRolling)
        {
            mIsCanSpin = false;
            WheelMgr.StopRoll();
        }
        else
        {
            mIsRolling = true;
            OnStartSpin();
        }
    }

    /// <summary>
    /// Called while rolling, it stops the wheels early. Otherwise it checks funds first: with too
    /// little gold, auto is switched off and the coin shop opens. A paid spin charges the bet, adds
    /// experience, counts two daily missions and then starts.
    /// </summary>
    void OnOnceSpin()
    {
        if (mIsRolling)
        {
            mIsCanSpin = false;
            WheelMgr.StopRoll();
        }
        else
        {
            if (!PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsEnoughToSpin)
            {
                mIsAutoSpin = false;
                mSection.SetAutoSpinButton(false);
                Debug.Log("弹出提示当前金币不足，请充值！");
                UIManager.Instance.ShowUIOld("UI_Coinsshop", UIDepthType.Default, false, null, false);
                return;
            }
            
            mIsRolling = true;
            mSection.DisableBetBtn();
            ConsumeGold();
            RefreshExp(); 
            PlayerInfoManager.Instance.PlayerInfo._missionInfo.UpdateDailyMission(Data.DailyMissionType.Spin, 1);
            PlayerInfoManager.Instance.PlayerInfo._missionInfo.UpdateDailyMission(Data.DailyMissionType.PlayDifferentLevel, DataMgr.GetSection().id);
            OnStartSpin();
        }
    }

    /// <summary>
    /// CalculateRecord runs first because ResetUIEffect and the later chain read its flags. The
    /// roll callback, OnRollBack, starts the post-spin chain.
    /// </summary>
    void OnStartSpin()
    {
        RecordMgr.CalculateRecord(null);
        ResetUIEffect();
        WheelMgr.StartRoll(OnRollBack);
    }
    
    void OnRollBack()
    {
        CheckBonus();
    }

    /// <summary>
    /// Reached on BigWin_Finish. It pays the gold and VIP points gathered by RefreshExp, shows the
    /// level panel for 3 seconds and resets the totals; without a level-up it only closes the
    /// panel. level_up is sent in both cases, so the chain continues to DoResult either way.
    /// </summary>
    void CheckLevelUp()
    {
        if (mIsLevelUp)
        {
            MusicMgr.PlaySoundEffect("pkg_sound_common/EXP_levelup");
            PlayerInfoManager.Instance.PlayerInfo.AddGold(mTotalReward);
            bool levelUp = false;
            PlayerInfoManager.Instance.PlayerInfo.AddVipPoint(mTotalVipPts, ref levelUp);
            if (levelUp)
            {
                UIManager.Instance.ShowUIOld("UI_Vip_LevelUp", UIDepthType.Default, false, null, false);
            }
            mSection.GetUISectionLevel().UpdateUI(mTotalReward.ToString(), mTotalVipPts.ToString());
            mSection.GetUISectionLevel().ShowUI();
            StartCoroutine(OnStopLevelUpPop());
            mIsLevelUp = false;

            mTotalReward = 0;
            mTotalVipPts = 0;
        }
        else
        {
            mSection.GetUISectionLevel().CloseUI();
        }
        AppFacade.Instance.SendMessageCommand("level_up", string.Empty);
    }

    IEnumerator OnStopLevelUpPop()
    {
        yield return new WaitForSeconds(3f);
        mSection.GetUISectionLevel().CloseUI();
    }

    /// <summary>
    /// A pick bonus opens its UI and must send Bonus_Finish itself when done; the other bonus types
    /// roll the scene's bonus dish and continue when it lands. Any other case continues the chain
    /// at once.
    /// </summary>
    void CheckBonus()
    {
        if (RecordMgr.IsWin)
        {
            AppFacade.Instance.SendMessageCommand("WheelWin", 0);
        }
        if (RecordMgr.IsBonus)
        {
            // Any bonus ends auto spin.
            mIsAutoSpin = false;
            mSection.SetAutoSpinButton(false);
            RecordMgr.CalculateBonus();
            if(RecordMgr.GetBonusType() == Data.BonusType.PICK)
            {
                UIManager.Instance.ShowUIOld("UI_Bonus", UIDepthType.Default, false, null, false);
            }
            else if(RecordMgr.GetBonusType() == Data.BonusType.WHEEL)
            {
                // The WHEEL type sends Bonus_Finish immediately, without a bonus roll.
                AppFacade.Instance.SendMessageCommand("Bonus_Finish", string.Empty);
            }
            else
            {
                WheelMgr.StartBonusRoll(OnBonusRollBack);
            }
        }
        else
        {
            AppFacade.Instance.SendMessageCommand("Bonus_Finish", string.Empty);
        }

    }

    /// <summary>
    /// Started by name from DoResult, with GetRespinTime as its delay. Afterwards it re-allows
    /// spins, disables the bet and back buttons during auto (enables them otherwise) and starts the
    /// next spin.
    /// </summary>
    IEnumerator OnWaitStart(float dt)
    {
        yield return new WaitForSeconds(dt);
        mIsCanSpin = true;
        if (mIsAutoSpin)
        {
            mSection.DisableBetBtn();
            mSection.DisableBackBtn();
        }
        else
        {
            mSection.EnableBetBtn();
            mSection.EnableBackBtn();
        }
        StartSpin();
    }

    /// <summary>
    /// Runs after every result. After GetSpinGapTime it re-allows spins and sets the buttons. In
    /// sections without free spins it keeps the bet button disabled while a lock round is next or
    /// auto spin is on.
    /// </summary>
    IEnumerator OnCanSpinTime()
    {
        float dt = DataMgr.GetSpinGapTime();
        yield return new WaitForSeconds(dt);
        mIsCanSpin = true;
        if (mIsAutoSpin)
        {
            mSection.DisableBetBtn();
            mSection.DisableBackBtn();
        }
        else
        {
            mSection.EnableBetBtn();
            mSection.EnableBackBtn();
        }
        if (!DataMgr.GetSection().isFreespin)
        {
            if (RecordMgr.IsNextLockRound || mIsAutoSpin)
            {
                mSection.DisableBetBtn();
            }
            else
            {
                mSection.EnableBetBtn();
            }
        }
    }

    void OnBonusRollBack()
    {
        AppFacade.Instance.SendMessageCommand("Bonus_Finish", string.Empty);
    }

    /// <summary>
    /// Final step of each spin, reached on level_up. A coming free spin forces auto and free mode,
    /// and the free-spin panel shows only when the round is new in a free-spin section. When free
    /// spins end, all coroutines are stopped and the summary panel opens if any coins were won.
    /// </summary>
    void DoResult()
    {
        if (RecordMgr.IsNextFreespin)
        {
            if (RecordMgr.IsNewFreespin && DataMgr.GetSection().isFreespin)
            {
                UIManager.Instance.ShowUIOld("UI_Freespin", UIDepthType.Default, false, null, false);
                mSection.GetUISectionScore().UpdateFreespin("" + RecordMgr.NextFreespinTimes);
            }
            mIsAutoSpin = true;
            mIsFreeSpin = true;
        }
        else
        {
            if (mIsFreeSpin)
            {
                mIsAutoSpin = false;
                mSection.SetAutoSpinButton(false);
                // StopAllCoroutines also ends OnStopLevelUpPop and ShowBigWin if they are still
                // waiting.
                StopAllCoroutines();
                if (DataMgr.GetSection().isFreespin && PlayerInfoManager.Instance.PlayerInfo._gateInfo.FreespinTotalCoins != 0)
                {
                    UIManager.Instance.ShowUIOld("UI_FreespinOver", UIDepthType.Default, false, null, false);
                }
            }
            mIsFreeSpin = false;
        }
        if (mIsAutoSpin)
        {
            // Started in string form so that StartSpin can cancel it with
            // StopCoroutine("OnWaitStart").
            StartCoroutine("OnWaitStart", DataMgr.GetRespinTime());
        }
        StartCoroutine(OnCanSpinTime());
        // OnWaitStart waits before it calls StartSpin, so it sees mIsRolling already false.
        mIsRolling = false;

        // The win is reported to the tournament server only when the network is available; the
        // reply arrives as ResSpin.
        if(Util.NetAvailable)
        {
            Tournament.Protocol.Spin info = new Tournament.Protocol.Spin();
            info.tournamentid = PlayerInfoManager.Instance.PlayerInfo._gateInfo.TournamentID;
            info.udid = PlayerInfoManager.Instance.PlayerInfo.Udid;
            info.win = RecordMgr.WinGolds;
            info.facebookId = PlayerInfoManager.Instance.PlayerInfo._gateInfo.FacebookID;
            NetMgr.SendMessage(info);
        }
        else
        {
            mSection.GetUISectionTour().CheckNetConnect();
        }

    }

    /// <summary>
    /// Reached on Bonus_Finish. A big win stores the amount and opens the big-win panel after 0.5
    /// seconds; otherwise BigWin_Finish and gold_plug_anim are sent at once, in that order.
    /// </summary>
    public void CheckBigWin()
    {
        if (RecordMgr.IsBigWin)
        {
            PlayerInfoManager.Instance.PlayerInfo._gateInfo.BigWinCoins = RecordMgr.WinGolds;
            StartCoroutine(ShowBigWin());
        }
        else
        {
            AppFacade.Instance.SendMessageCommand("BigWin_Finish", string.Empty);
            AppFacade.Instance.SendMessageCommand("gold_plug_anim", string.Empty);
        }
    }

    IEnumerator ShowBigWin()
    {
        yield return new WaitForSeconds(0.5f);
        UIManager.Instance.ShowUIOld("UI_BigWin", UIDepthType.Default, false, null, false);
        PlayerInfoManager.Instance.PlayerInfo._missionInfo.UpdateDailyMission(Data.DailyMissionType.GetBigWin, 1);
    }

    /// <summary>
    /// Picks wheel effect messages from the record flags, and stand is sent only when no flag
    /// matched. Little win is tested before big win, so at most one of the two applies. In
    /// full-screen-win sections the win effects are not sent, but their flags still suppress stand.
    /// Winnings are then credited and the win field updated.
    /// </summary>
    public void PlayCoinPlugAnimation()
    {
        bool isSpecialKinds = false;
        bool isLittleWin = false;
        bool isBigWin = false;
        bool isBonus = false;
        bool isLockRound = false;
        if (RecordMgr.IsNextFreespin)
        {
            if (RecordMgr.IsNewFreespin)
            {
                if (DataMgr.CurGateID == 16)
                {
                    AppFacade.Instance.SendMessageCommand("wheel_effect_special_trigger", string.Empty);
                }
                else
                {
                    AppFacade.Instance.SendMessageCommand("wheel_effect_special", string.Empty);
                }
            }
            else
            {
                AppFacade.Instance.SendMessageCommand("wheel_effect_special", string.Empty);
            }
            isSpecialKinds = true;
        }
        if (RecordMgr.IsNextLockRound)
        {
            if (DataMgr.CurGateID == 26)
            {
                AppFacade.Instance.SendMessageCommand("wheel_effect_universal", string.Empty);
            }
            else if(DataMgr.CurGateID == 25)
            {
                AppFacade.Instance.SendMessageCommand("wheel_effect_special", string.Empty);
            }
            isLockRound = true;
        }
        if (RecordMgr.IsBonus)
        {
            AppFacade.Instance.SendMessageCommand("wheel_effect_special", string.Empty);
            isBonus = true;
        }
        if (RecordMgr.IsLittleWin)
        {
            if(!DataMgr.GetSection().isWinFullScreen)
            {
                AppFacade.Instance.SendMessageCommand("wheel_effect_little", string.Empty);
            }
            isLittleWin = true;
        }
        else if (RecordMgr.IsBigWin)
        {
            if(!DataMgr.GetSection().isWinFullScreen)
            {
                AppFacade.Instance.SendMessageCommand("wheel_effect_bigwin", string.Empty);
            }
            isBigWin = true;
        }
        if (!isBigWin && !isLockRound && !isBonus && !isLittleWin && !isSpecialKinds)
        {
            AppFacade.Instance.SendMessageCommand("wheel_effect_stand", string.Empty);
        }

        // Each free-spin win adds to the running total, which the win field shows in free-spin
        // sections and which DoResult checks before the summary panel.
        if (RecordMgr.IsCurrFreespin)
        {
            PlayerInfoManager.Instance.PlayerInfo._gateInfo.FreespinTotalCoins += RecordMgr.WinGolds;
        }
        if (RecordMgr.IsWinGold)
        {
            AddGold(RecordMgr.WinGolds);
            PlayHitLine();
        }

        if (RecordMgr.IsCurrFreespin && DataMgr.GetSection().isFreespin)
        {
            mSection.GetUISectionScore().UpdateWinContent(PlayerInfoManager.Instance.PlayerInfo._gateInfo.FreespinTotalCoins.ToString());
        }
        else
        {
            mSection.GetUISectionScore().UpdateWinContent(RecordMgr.WinGolds.ToString());
        }
    }

    /// <summary>
    /// Lights each payline listed in the record's hit infos.
    /// </summary>
    void PlayHitLine()
    {
        foreach (Data.HitInfo info in RecordMgr.GetHitInfos())
        {
            mSection.GetUISectionBody().UpdateSinglePayline(info.hitLine.id, true);
        }
    }

    /// <summary>
    /// Credits gold and refreshes the coin display through the gold message.
    /// </summary>
    void AddGold(long gold)
    {
        PlayerInfoManager.Instance.PlayerInfo.AddGold(gold);
        AppFacade.Instance.SendMessageCommand("gold", string.Empty);
    }

    /// <summary>
    /// Charges the current bet; it is called only after IsEnoughToSpin has passed.
    /// </summary>
    void ConsumeGold()
    {
        var gold = PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetCurBet();
        PlayerInfoManager.Instance.PlayerInfo.UseGold(gold);
    }

    /// <summary>
    /// The start percent is read before AddExp changes Exp and Level, and the experience gained
    /// equals the current bet.
    /// </summary>
    private void RefreshExp()
    {
        tweenExpInfo = new TweenInfo();
        int beforeLevel = PlayerInfoManager.Instance.PlayerInfo.Level;
        tweenExpInfo.mStartVal = GetPercentByLevel(beforeLevel);
        long exp = PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetCurBet() * 1;
        mIsLevelUp = PlayerInfoManager.Instance.PlayerInfo.AddExp(exp);
        int afterLevel = PlayerInfoManager.Instance.PlayerInfo.Level;

        if (mIsLevelUp)
        {
            mTotalReward = 0;
            mTotalVipPts = 0;
            CaculateLevelUp(beforeLevel, afterLevel, ref mTotalReward ,ref mTotalVipPts);
        }

        float precent = GetPercentByLevel(afterLevel);
        mSection.UpdateExpPercent(precent);

        tweenExpInfo.mTargetVal = precent;
        // When the target is not above the start, one full bar is added. For example, start 0.8,
        // target 0.3 and one level gained give diff 0.5 and step (0.5 + 1) / 30 = 0.05.
        float diff = tweenExpInfo.mTargetVal > tweenExpInfo.mStartVal ? tweenExpInfo.mTargetVal - tweenExpInfo.mStartVal : tweenExpInfo.mTargetVal + 1f - tweenExpInfo.mStartVal;
        tweenExpInfo.mStepVal = (diff + (afterLevel - beforeLevel)) / 30f;
        if (tweenExpInfo.mStepVal > 1f)
        {
            // Steps above 1 keep only their fractional part to three decimals, e.g. 1.25 becomes
            // 1250 % 1000 / 1000 = 0.25.
            tweenExpInfo.mStepVal = (tweenExpInfo.mStepVal * 1000) % 1000 / 1000;
        }
        tweenExpInfo.mIsBegin = true;
        // Holds the number of levels gained, which Update subtracts from the shown level.
        tweenExpInfo.mRoundCount = (afterLevel - beforeLevel);
        AppFacade.Instance.SendMessageCommand("exp", string.Empty);
    }

    /// <summary>
    /// Adds the gold and VIP points of every level after from, up to and including to, onto the ref
    /// totals: from 4 to 6 adds levels 5 and 6, and equal levels add nothing.
    /// </summary>
    void CaculateLevelUp(int from, int to, ref long gold, ref long vipPoint)
    {
        if(to != from)
        {
            for (int i = from + 1; i <= to; i++)
            {
                var level = DataMgr.GetLevelByIdx(i);
                gold += level.gold;
                vipPoint += level.vipPoint;
            }
        }
    }

    /// <summary>
    /// Fraction of the bar: the player's current Exp against the amount the level needs, e.g. 250
    /// of 1000 gives 0.25. If that amount is 0, the float division gives infinity or NaN rather
    /// than an exception.
    /// </summary>
    float GetPercentByLevel(int level)
    {
        long full = DataMgr.GetExpByLevel(level);
        float precent = 1.0f * PlayerInfoManager.Instance.PlayerInfo.Exp / full;
        return precent;
    }

    /// <summary>
    /// Sets the bar and the percent without a tween when the view opens.
    /// </summary>
    void InitExp()
    {
        int curLevel = PlayerInfoManager.Instance.PlayerInfo.Level;
        float precent = GetPercentByLevel(curLevel);
        mSection.UpdateExpContent(precent);
        mSection.UpdateExpPercent(precent);
    }
    #region ITimerBehaviour Implementation
    /// <summary>
    /// Called by TimerMgr through mTimerInfo. The network check runs whenever the counter passes
    /// 10, which is every 11th call.
    /// </summary>
    public void TimerUpdate()
    {
        Debug.Log("----------------");
        if(mSection.GetUISectionTour() != null)
        {
            mSection.GetUISectionTour().TimerUpdate();
        }
        if(mSection != null)
        {
            mSection.TimerUpdate();
        }
        mNetCountTimer++;
        if(mNetCountTimer > 10)
        {
            mNetCountTimer = 0;
            mSection.GetUISectionTour().CheckNetConnect();
        }
    }

    #endregion
}

/// <summary>
/// Experience-bar tween state, created by RefreshExp and stepped by Update until Util.TweenValue
/// clears mIsBegin.
/// </summary>
class TweenInfo
{
    public float mTargetVal;
    public float mStepVal;
    public float mStartVal;
    public bool mIsBegin;
    public bool mIsLevelUp;
    /// <summary>
    /// Overwritten by RefreshExp with the number of levels gained.
    /// </summary>
    public int mRoundCount = 1;
}
