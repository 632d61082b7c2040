/*
 * Runs the tournament side panel: it slides open and closed with mTweenTour and switches between
 * rank, reward and connecting subpanels. Awake binds the show and close buttons, plays the slide
 * to closed, and starts on the connecting subpanel. OnClickEvent sets the open flag at once and
 * plays the tween, and OnFinished then syncs the buttons and saves the flag as "isShowTournament".
 * UpdateTournamentUI chooses a subpanel from the spin response status, and TimerUpdate forwards
 * ticks only to the active subpanel.
 */
using UnityEngine;
using Tournament.Protocol;
using Data;
using LuaFramework;
using LuaFramework.Manager;

public class UISectionTour : AppView
{
    public GameObject mObjRankUI;
    public GameObject mObjRewardUI;
    public GameObject mObjConnectUI;
    public GameObject mBtnShow;
    public GameObject mBtnClose;
	public TweenPosition mTweenTour;
	
	public UIRank mUIRank;
	public UIRankReward mUIRankReward;

    bool mIsShowTournament = false;

    public bool IsShowTournament { get { return mIsShowTournament; } }

    void Awake()
    {
		Util.AddClick(mBtnShow,OnClickEvent,"open");
		Util.AddClick(mBtnClose,OnClickEvent,"close");

		// Playing in reverse at start leaves the panel in its closed position.
		mTweenTour.PlayReverse();

        mBtnShow.SetActive(!mIsShowTournament);
        mBtnClose.SetActive(mIsShowTournament);

        mObjRankUI.SetActive(false);
        mObjRewardUI.SetActive(false);
        mObjConnectUI.SetActive(true);
		CheckNetConnect();
    }

    public void OnCloseUI()
    {
		mTweenTour.PlayReverse();

        mIsShowTournament = false;

        mBtnShow.SetActive(!mIsShowTournament);
        mBtnClose.SetActive(mIsShowTournament);
    }

    public void OnClickEvent(GameObject go, object param)
    {
        MusicManager.Instance.PlaySoundEffect("pkg_sound_common/btn_click");
        // Only the "close" and "open" tags act; any other tag just plays the click sound.
        if (param.ToString().Equals("close"))
        {
            if (null != mTweenTour)
            {
                mIsShowTournament = false;
                
                EventDelegate.Add(mTweenTour.onFinished,OnFinished);
				mTweenTour.PlayReverse();
            }
        }
        else if (param.ToString().Equals("open"))
        {
            if (null != mTweenTour)
            {
                mIsShowTournament = true;
                 // The show button hides at once when opening, while the close button appears only
                 // after the tween ends, in OnFinished.
                 mBtnShow.SetActive(false);

                EventDelegate.Add(mTweenTour.onFinished,OnFinished);
				mTweenTour.PlayForward();
            }
        }
    }

    void OnFinished()
    {
        mBtnShow.SetActive(!mIsShowTournament);
        mBtnClose.SetActive(mIsShowTournament);

        Util.SetBool("isShowTournament",mIsShowTournament);
    }

    public void UpdateTournamentUI(SpinResp sr)
    {
        // Responses with any other errorCode leave the panels unchanged, and the NONE status does
        // the same.
        if (sr.errorCode == 1)
        {
            switch ((TournamentStatus)sr.statusCode)
            {
                case TournamentStatus.NONE:
                    break;
                case TournamentStatus.IN_PROGRESS:
                    {
                        mObjRankUI.SetActive(true);
                        mObjRewardUI.SetActive(false);
                        mObjConnectUI.SetActive(false);
                        mUIRank.RefreshUI(sr);
                        mUIRankReward.ShowRewardBtn();
                    }
                    break;
                case TournamentStatus.WAIT_TO_BEGIN:
                    {
                        mObjRewardUI.SetActive(true);
                        mObjRankUI.SetActive(false);
                        mObjConnectUI.SetActive(false);
                        mUIRankReward.RefreshUI(sr);
                    }
                    break;
            }
        }
    }

    public UIRank GetTourRank()
    {
		return mUIRank;
    }

    /// <summary>
    /// This only forces the connecting view when the network is down; it never switches back to
    /// ranks.
    /// </summary>
    public void CheckNetConnect()
    {
        if (!Util.NetAvailable)
        {
            mObjConnectUI.SetActive(true);
            mObjRankUI.SetActive(false);
        }
    }
    
    #region 倒计时
    public void TimerUpdate()
    {
        // A subpanel's timer advances only while its GameObject is active.
        if (mUIRank != null && mObjRankUI.activeSelf)
        {
            mUIRank.TimerUpdate();
        }
        if (mUIRankReward != null && mObjRewardUI.activeSelf)
        {
            mUIRankReward.TimerUpdate();
        }
    }
    #endregion
}
