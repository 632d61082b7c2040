/*
 * Tournament leaderboard panel. RefreshUI takes a spin response and fills the countdown, the pool
 * labels, the rank rows and the top-rank rows, hiding any unused rows. It also fills the reward
 * tiers from DataMgr and a label for the player's current bet tier. Two buttons toggle the
 * top-five and prize panels so that at most one is open, and CloseUI hides both. TimerUpdate
 * counts the stored seconds down by one per call and stops at zero.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using LuaFramework;

public class UIRank : AppView
{
    private const string TAG = "UIRank";
    public GameObject mObjPrize;
    public GameObject mObjPrizeBright;
    public GameObject mObjTopFive;
    public GameObject mObjTopFiveBright;
    public UILabel mLabDownTimer;
    public UILabel mLabBonusPool;
    public UILabel mPrizePool;
    public UILabel mLabCurBet;
    public GameObject mBtnTopFive;
    public GameObject mBtnPrize;

    /// <summary>
    /// These flags track which panel is open, and a click never leaves both true.
    /// </summary>
    private bool isShowTop;
    private bool isShowPrize;

    private Tournament.Protocol.SpinResp spinResp;
    private int downloadTime;

    public List<UIRankItem> mRankList = new List<UIRankItem>();
    public List<UIRankTop> mTopList = new List<UIRankTop>();
    public List<GameObject> mPrizeObjDict = new List<GameObject>();

    private bool isFirst = true;

    public void Awake()
    {      
        mObjPrize.SetActive(false);
        mObjPrizeBright.SetActive(false);
        mObjTopFive.SetActive(false);
        mObjTopFiveBright.SetActive(false);
        Util.AddClick(mBtnPrize, OnClickEvent, "prize");
        Util.AddClick(mBtnTopFive, OnClickEvent, "top");
    }

    void OnClickEvent(GameObject go, object param)
    {
        LuaFramework.Manager.MusicManager.Instance.PlaySoundEffect("pkg_sound_common/btn_click");
        if(param.ToString().Equals("top")){
            // The assignment inside the call flips the flag and passes on the new value. A second
            // click on the same button therefore closes its panel, and opening one panel always
            // closes the other.
            mObjTopFive.SetActive(isShowTop = !isShowTop);
            mObjTopFiveBright.SetActive(isShowTop);
            isShowPrize = false;
            mObjPrize.SetActive(isShowPrize);
            mObjPrizeBright.SetActive(isShowPrize);
        }else{
            mObjPrize.SetActive(isShowPrize = !isShowPrize);
            mObjPrizeBright.SetActive(isShowPrize);
            isShowTop = false;
            mObjTopFive.SetActive(isShowTop);
            mObjTopFiveBright.SetActive(isShowTop);
        }
    }

    public void CloseUI()
    {
        isShowTop = false;
        isShowPrize = false;
        mObjPrize.SetActive(false);
        mObjPrizeBright.SetActive(false);
        mObjTopFive.SetActive(false);
        mObjTopFiveBright.SetActive(false);
    }

    public void RefreshUI(Tournament.Protocol.SpinResp sr)
    {
        spinResp = sr;
        // The seconds left are copied here so TimerUpdate can count down between responses.
        downloadTime = sr.left_time;
        mLabDownTimer.text = Util.GetSecondStringToMinute(spinResp.left_time);
        mLabBonusPool.text = Util.ConvertToFormatWithOut(spinResp.pool.ToString());
        mPrizePool.text = "PRIZE POOL: " + Util.ConvertToFormatWithOut(spinResp.pool.ToString());

        // If the response has more ranks than there are rows, the extra ranks are not shown.
        for (int i = 0; i < spinResp.ranks.Count; i++)
        {
            var rank = spinResp.ranks[i];
            if (i < mRankList.Count)
            {
                mRankList[i].gameObject.SetActive(true);
                mRankList[i].Init(rank);
            }
        }
        // Rows past the response count are hidden; for example, 10 rows and 7 ranks hide rows 7 to
        // 9.
        if (mRankList.Count > spinResp.ranks.Count)
        {
            for(int i = spinResp.ranks.Count; i < mRankList.Count;i++)
            {
                mRankList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < spinResp.topRanks.Count; i++)
        {
            var rank = spinResp.topRanks[i];
            if (i < mTopList.Count)
            {
                mTopList[i].gameObject.SetActive(true);
                mTopList[i].Init(rank);
            }
        }
        if (mTopList.Count > spinResp.topRanks.Count)
        {
            for (int i = spinResp.topRanks.Count; i < mTopList.Count; i++)
            {
                mTopList[i].gameObject.SetActive(false);
            }
        }
        List<Data.RankReward> list = DataMgr.GetRankReward();
        // Tier i writes into mPrizeObjDict[i], so that list needs at least as many objects as
        // there are tiers. Label3 shows "#3" for a single rank or "#4~10" for a range.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].beginRank == list[i].endRank)
            {
                mPrizeObjDict[i].transform.FindChild("Label3").GetComponent<UILabel>().text = "#" + list[i].beginRank.ToString();
            }
            else
            {
                mPrizeObjDict[i].transform.FindChild("Label3").GetComponent<UILabel>().text = "#" + list[i].beginRank + "~" + list[i].endRank;
            }
            // The share is ratio times pool, truncated to int; a ratio of 0.05 and a pool of 12345
            // give 617.
            mPrizeObjDict[i].transform.FindChild("Label1").GetComponent<UILabel>().text = Util.ConvertToFormatWithOut(((int)(list[i].ratio * sr.pool)).ToString()) + string.Empty;
        }

        List<Data.BetLevel> levelList = DataMgr.GetBetLevels();
        int index = 0;
        Data.BetLevel curLevel = null;
        // The first level whose two-element bettween holds the bet as [low, high) is used. Levels
        // without exactly two bounds are skipped.
        for (int i = 0; i < levelList.Count; i++)
        {
            Data.BetLevel betLevel = levelList[i];
            // The current bet is read again on every pass of the loop.
            long curBet = PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetCurBet();
            if (betLevel.bettween.Count == 2)
            {              
                if (curBet >= betLevel.bettween[0] && curBet < betLevel.bettween[1])
                {
                    index = i;
                    curLevel = betLevel;
                    break;
                }
            }
        }
        // index also stays 0 when no level matches, so an unmatched bet shows the same fixed
        // first-tier text.
        if (index == 0)
        {
            mLabCurBet.text = "Up to 500 Bet";
        }else if (index > 0 && index < levelList.Count - 1)
        {
            if (curLevel != null)
            {
                mLabCurBet.text = Util.ConvertToFormatWithOut(curLevel.bettween[0].ToString()) + "-" + Util.ConvertToFormatWithOut(curLevel.bettween[1].ToString()) + " Bet";
            }        
        }else if (index == levelList.Count - 1)
        {
            mLabCurBet.text = "Over " + Util.ConvertToFormatWithOut(curLevel.bettween[0].ToString()) + " Bet";
        }
        else
        {
            Debug.LogError("bet error");
        }
    }

    public void TimerUpdate()
    {
        // Nothing happens if the label is missing.
        if (mLabDownTimer != null)
        {
            downloadTime--;
            // The count is clamped at 0, so the label stops at zero instead of going negative.
            if (downloadTime <= 0)
            {
                downloadTime = 0;
            }
            mLabDownTimer.text = Util.GetSecondStringToMinute(downloadTime);
        }
    }
}
