/*
 * Runs the slot section screen: the top bar with coins, level, experience and tournament labels,
 * and the bottom bet and spin controls. Init attaches the tournament and level-up prefabs under
 * the top bar, binds each button to the caller's callbacks with a string tag, and picks the pad or
 * phone body and the freespin or normal score panel, giving each its own component. After Init the
 * caller reaches those components through the Get accessors and pushes level, experience, coin and
 * tournament data through the Update methods. Coin changes are animated frame by frame in Update,
 * and each TimerUpdate call takes one off the tournament countdown.
 */
using System;
using Data;
using Tournament.Protocol;
using UnityEngine;
using LuaFramework;
using LuaFramework.Manager;

public class UISection : MonoBehaviour
{
    #region 变量声明

    public GameObject mTop;
    public GameObject mBtnBack;
    public GameObject mBtnTopBuy;
    public GameObject mBtnPig;
    public GameObject mBtnSet;


    public UILabel mLabCoin;
    public UILabel mLabLevel;
    public UILabel mLabLevelPercent;
    public UISlider mSliderExp;

    public UISprite mSpriteExp;
    public TweenAlpha mExpTween;
    public UISprite mExpTweenSprite;

    public UILabel mLabRank;
    public UILabel mLabScore;
    public UILabel mLabLoadTimer;
    public UILabel mLabPool;

    public GameObject mBtnPanel;
    public GameObject mBtnHelp;
    public GameObject mBtnSub;
    public GameObject mBtnAdd;
    public GameObject mBtnBottonBuy;
    public GameObject mBtnMax;
    public GameObject mBtnSpin;


    private GameObject mObjEquipUI = null;
    public GameObject mObjEquipPad;
    public GameObject mObjEquipPhone;

    private GameObject mObjScoreUI = null;
    public GameObject mObjScoreFree;
    public GameObject mObjScoreNoFree;
    //锦标赛
    public GameObject mBtnTournament;
    GameObject mObjLevelUp;
    GameObject mObjTourmentUI;
    UISectionLevel mSectionLevel;
    UISectionTour mSectionTour;
    UISectionBody mSectionBody;
    UISectionScore mSectionScore;
    private int mDownloadTimer;
    #endregion

    #region 初始化设置,一些数据的更新

    /// <summary>
    /// The clickEvent and longClickEvent callbacks receive the tag strings bound below, so the
    /// caller tells buttons apart by tag. The section decides both the body layout and the score
    /// panel.
    /// </summary>
    public void Init(bool isPad, Section section, Action<GameObject, object> clickEvent, Action<GameObject, object, bool> longClickEvent)
    {
        // The two prefabs are loaded only while their fields are null, so calling Init again
        // reuses the objects that are already attached.
        if (mObjTourmentUI == null)
        {
            mObjTourmentUI = UIManager.Instance.LoadPrefabSync("UITournament");
            // Zeroing the local position and rotation and setting unit scale after reparenting
            // makes the prefab sit exactly at the top bar's origin.
            mObjTourmentUI.transform.SetParent(mTop.transform);
            mObjTourmentUI.transform.localScale = Vector3.one;
            mObjTourmentUI.transform.localPosition = Vector3.zero;
            mObjTourmentUI.transform.localEulerAngles = Vector3.zero;
        }
        if (mObjLevelUp == null)
        {
            mObjLevelUp = UIManager.Instance.LoadPrefabSync("UILevelUpPop");
            mObjLevelUp.transform.SetParent(mTop.transform);
            mObjLevelUp.transform.localScale = Vector3.one;
            mObjLevelUp.transform.localPosition = Vector3.zero;
            mObjLevelUp.transform.localEulerAngles = Vector3.zero;
        }
        mSectionLevel = mObjLevelUp.GetComponent<UISectionLevel>();
        mSectionTour = mObjTourmentUI.GetComponent<UISectionTour>();
        // These are placeholders until the first UpdateTournamentUI call writes real values.
        mLabRank.text = "0th";
        mLabScore.text = "0";
        mLabLoadTimer.text = "00:00:00";
        mLabPool.text = "0";

        // UpdateCoinContent later parses this label back through Util.RevertComma, so whatever
        // format is written here must survive that round trip.
        mLabCoin.text = Util.ConvertToFormatWithOut(PlayerInfoManager.Instance.PlayerInfo.Gold.ToString());

        ////添加事件
        Util.AddPress(mBtnSpin, longClickEvent, "spin");
        Util.AddClick(mBtnBack, clickEvent, "back");
        Util.AddClick(mBtnTopBuy, clickEvent, "topBuy");
        Util.AddClick(mBtnPig, clickEvent, "pig");
        Util.AddClick(mBtnSet, clickEvent, "set");
        Util.AddClick(mBtnHelp, clickEvent, "help");
        Util.AddClick(mBtnSub, clickEvent, "sub");
        Util.AddClick(mBtnAdd, clickEvent, "add");
        Util.AddClick(mBtnBottonBuy, clickEvent, "bottomBuy");
        Util.AddClick(mBtnMax, clickEvent, "max");
        Util.AddClick(mBtnSpin, clickEvent, "spin");
        Util.AddClick(mBtnPanel, clickEvent, "panel");
        // The tournament button is handled inside this class and never reaches the caller's
        // clickEvent.
        Util.AddClick(mBtnTournament, OnClickTour, string.Empty);

        // Only one body layout stays active. The public pad and phone fields are overwritten with
        // the child that is found.
        if (isPad)
        {
            mObjEquipPad = transform.FindChild("Center_Pad").gameObject;
            transform.FindChild("Center").gameObject.SetActive(false);
            mObjEquipUI = mObjEquipPad;
        }
        else
        {
            transform.FindChild("Center_Pad").gameObject.SetActive(false);
            mObjEquipPhone = transform.FindChild("Center").gameObject;
            mObjEquipUI = mObjEquipPhone;
        }

        mObjEquipUI.SetActive(true);
        mSectionBody = mObjEquipUI.GetComponent<UISectionBody>();
        // The component is added when the prefab lacks it, so Init(section) always has a target.
        if (mSectionBody == null)
        {
            mSectionBody = mObjEquipUI.AddComponent<UISectionBody>();
        }
        mSectionBody.Init(section);
        // The freespin flag also chooses the score panel, and the unused panel is hidden.
        if (section.isFreespin)
        {
            mObjScoreNoFree.SetActive(false);
            mObjScoreUI = mObjScoreFree;
        }
        else
        {
            mObjScoreFree.SetActive(false);
            mObjScoreUI = mObjScoreNoFree;
        }
        mObjScoreUI.SetActive(true);
        mSectionScore = mObjScoreUI.GetComponent<UISectionScore>();
        if (mSectionScore == null)
        {
            mSectionScore = mObjScoreUI.AddComponent<UISectionScore>();
        }
        ShowExpTween(false);
        mSectionScore.Init(section.isFreespin);
    }
    #endregion

    /// <summary>
    /// The four accessors each return the cached component, which is null until Init has set it.
    /// </summary>
    public UISectionLevel GetUISectionLevel()
    {
        if (mSectionLevel != null)
        {
            return mSectionLevel;
        }
        return null;
    }
    public UISectionBody GetUISectionBody()
    {
        if (mSectionBody != null)
        {
            return mSectionBody;
        }
        return null;
    }
    public UISectionScore GetUISectionScore()
    {
        if (mSectionScore != null)
        {
            return mSectionScore;
        }
        return null;
    }

    public UISectionTour GetUISectionTour()
    {
        if (mSectionTour != null)
        {
            return mSectionTour;
        }
        return null;
    }

    #region 用户角色等级变化
    /// <summary>
    /// These fields hold the coin roll-up state. UpdateCoinContent starts it, and Update advances
    /// it once per frame.
    /// </summary>
    bool mIsTweenGold;
    long mCurVal,mTargetVal,mStepVal;
    public void Update()
    {
        if(mIsTweenGold)
        {
            // mCurVal and mIsTweenGold are passed by ref, so the helper moves the displayed value
            // toward mTargetVal by mStepVal and can end the tween.
            Util.TweenIntValue(mTargetVal, mStepVal, ref mCurVal, ref mIsTweenGold);
            mLabCoin.text = Util.ConvertToFormatWithOut(mCurVal.ToString());
        }
        else
        {
            // Unity calls Update every frame, so while no tween runs this stop request for the
            // coin sound repeats each frame.
            MusicManager.Instance.StopSoundEffect("pkg_sound_common/coins_roll_normal", true);
        }
    }

    public void UpdateLevelContent(int level)
    {
        mLabLevel.text = level.ToString();
    }

    public void UpdateExpContent(float percent)
    {
        mSpriteExp.fillAmount = percent;
        // This converts the main bar's fill into the wider tween sprite's fill so both edges line
        // up. For example, with widths 200 and 220 at percent 0.5, the result is (100 + 10) / 220
        // = 0.5. At percent 0 it is 10 / 220, about 0.045, which is the left margin.
        mExpTweenSprite.fillAmount = (mSpriteExp.width * percent + (mExpTweenSprite.width - mSpriteExp.width) / 2F) / mExpTweenSprite.width;
    }

    public  void ShowExpTween(bool isShow)
    {
        if(isShow)
        {
            mExpTween.gameObject.SetActive(true);
        }
        else
        {
            mExpTween.gameObject.SetActive(false);
        }
    }
    public void UpdateExpPercent(float percent)
    {
        // F1 keeps one decimal, so 0.1234 becomes "12.3%".
        string percentStr = string.Format("{0:F1}%", percent * 100);
        mLabLevelPercent.text = percentStr;
    }


    public void UpdateCoinContent()
    {
        // The tween starts from the number currently shown, so a roll-up already running continues
        // from where it is.
        mCurVal = long.Parse(Util.RevertComma(mLabCoin.text));
        mTargetVal = PlayerInfoManager.Instance.PlayerInfo.Gold;
        // The rolling sound plays only when the coins go up. A drop still animates, but silently.
        if(mCurVal < mTargetVal)
        {
            MusicManager.Instance.PlaySoundEffect("pkg_sound_common/coins_roll_normal");
        }
        // This is integer division into 30 steps. Going from 1000 to 1100 gives a step of 100 / 30
        // = 3.
        mStepVal = (mTargetVal-mCurVal)/30;
        mIsTweenGold = true;
    }

    public void UpdateTournamentUI(SpinResp sr)
    {
        // The left time is kept for TimerUpdate to count down.
        mDownloadTimer = sr.left_time;
        // Only the entry whose udid matches the player's updates the labels. If there is no match
        // they keep their old text, but the tournament panel below is still refreshed.
        foreach (var item in sr.ranks)
        {
            // 可以用udid作为索引
            if (item.udid == PlayerInfoManager.Instance.PlayerInfo.Udid)
            {
                // wheel这里设置的是rank为-1
                if (item.rank == -1)
                {
                    mLabRank.text = "WinToRank";//-1 赢得排名
                }
                else
                {
                    mLabRank.text = Util.GenerateRankStr(item.rank);
                }
                mLabScore.text = Util.ConvertToUnitFormat(item.score, 1);
                mLabPool.text = Util.ConvertToUnitFormat(sr.pool, 1);

                UpdateDownloadTimer(sr.left_time);
            }
        }
        mSectionTour.UpdateTournamentUI(sr);
    }

    public void UpdateDownloadTimer(int timer)
    {
        mLabLoadTimer.text = Util.GetSecondString(timer);
    }

    #endregion

    #region 按钮状态

    /// <summary>
    /// The pig button is enabled and disabled together with the bet buttons.
    /// </summary>
    public void EnableBetBtn()
    {
        Util.EnableButton(mBtnSub.GetComponent<UIButton>());
        Util.EnableButton(mBtnAdd.GetComponent<UIButton>());
        Util.EnableButton(mBtnMax.GetComponent<UIButton>());
        Util.EnableButton(mBtnPig.GetComponent<UIButton>());
    }

    public void EnableBackBtn()
    {
        Util.EnableButton(mBtnBack.GetComponent<UIButton>());
    }

    public void DisableBackBtn()
    {
        Util.DisableButton(mBtnBack.GetComponent<UIButton>());
    }

    public void DisableBetBtn()
    {
        Util.DisableButton(mBtnSub.GetComponent<UIButton>());
        Util.DisableButton(mBtnAdd.GetComponent<UIButton>());
        Util.DisableButton(mBtnMax.GetComponent<UIButton>());
        Util.DisableButton(mBtnPig.GetComponent<UIButton>());
    }

    public void SetAutoSpinButton(bool auto)
    {
        if (auto)
        {
            UIButton uibtn = mBtnSpin.GetComponent<UIButton>();
            uibtn.normalSprite = "button2_autospin_normal";
            uibtn.pressedSprite = "button2_autospin_click";
            // NGUI's second argument false lets the button move to the pressed look with its
            // normal transition rather than instantly.
            uibtn.SetState(UIButtonColor.State.Pressed, false);
        }
        else
        {
            // Only the sprites are swapped back here; the button's current state is left as it is.
            UIButton uibtn = mBtnSpin.GetComponent<UIButton>();
            uibtn.normalSprite = "button2_spin_normal";
            uibtn.pressedSprite = "button2_spin_click";
        }
    }
    #endregion

    // 倒计时函数
    public void TimerUpdate()
    {
        // The value drops before the check, so the label shows values down to 1. When the counter
        // reaches 0 or below, the label keeps its last value.
        --mDownloadTimer;
        if (mDownloadTimer > 0) UpdateDownloadTimer(mDownloadTimer);
    }

	/// <summary>
	/// The tournament panel opens or closes depending on its current state, with a null sender, so
	/// this button always toggles it.
	/// </summary>
	void OnClickTour(GameObject obj, object param)
	{
		if (mSectionTour != null)
		{
			if(mSectionTour.IsShowTournament)
			{
				mSectionTour.OnClickEvent(null,"close");
			}
			else
			{
				mSectionTour.OnClickEvent(null,"open");
			}
		}
	}
}
