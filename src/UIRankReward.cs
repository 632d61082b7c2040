/*
 * Tournament reward panel. RefreshUI stores the seconds left and finds the local player's entry in
 * the ranks, then shows one of three states: no rank (-1), a paid place within the last tier's end
 * rank, or an unpaid place. For a paid place it computes gold from the pool and the rank's ratio.
 * If not yet rewarded, ShowRewardDialog adds that gold, sets the rewarded flag, shows a dialog and
 * sends a reward message. TimerUpdate counts down and clears the pending reward at zero.
 */
using System.Collections.Generic;
using LuaFramework;
using UnityEngine;
using Protocol = Tournament.Protocol;
public class UIRankReward : AppView
{
    public const string TAG = "UIRankReward";
    public GameObject mObjNextIn;
    public UILabel   mLabLast;
    public GameObject mObjNoRank;
    public UILabel   mLabDownTimer;
    public GameObject mObjWin;
    public UILabel mLabReward;
    public UILabel mLabWinRank;

    private int downloadTime;
    /// <summary>
    /// rewardGold and mFinalRank are kept from the last RefreshUI so that ShowRewardDialog can use
    /// them later.
    /// </summary>
    private int rewardGold;
    private long mFinalRank;

    private void Awake()
    {
        // All three states start hidden; if the player is absent from the ranks, none of them is
        // shown.
        mObjNoRank.SetActive(false);
        mObjWin.SetActive(false);
        mObjNextIn.SetActive(false); 
    }

    /// <summary>
    /// Click handler that shows the dialog with the stored gold and rank.
    /// </summary>
    void OnClickEvent(GameObject go, object param)
    {
        ShowRewardDialog();
    }

    public void ShowRewardDialog()
    {
        Debug.Log("show dialog==========>");
        // Gold is added and IsRewarded set before the dialog opens. While the flag stays true,
        // later RefreshUI calls do not open the dialog again.
        PlayerInfoManager.Instance.PlayerInfo.AddGold(rewardGold);
        PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsRewarded = true;
        string str = string.Format("Congratulations! You are the [00fffc]{0}[-] place in tournament and this is your reward. ", Util.GenerateRankStr(mFinalRank));
        LuaFramework.Manager.UIManager.Instance.ShowDialog(str, rewardGold.ToString(), UIDialog.DialogType.OK, new System.Action(() =>
        {
            facade.SendMessageCommand("gold", string.Empty);
            return;
        }), null);
        // The reward message carries the player's udid and the tournament id stored on the gate
        // info.
        Tournament.Protocol.Reward reward = new Protocol.Reward();
        reward.udid = PlayerInfoManager.Instance.PlayerInfo.Udid;
        reward.tournamentid = PlayerInfoManager.Instance.PlayerInfo._gateInfo.RewardTournamentID;
        NetMgr.SendMessage(reward);
    }

    public void ShowRewardBtn()
    {
        // Clearing the flag lets the next qualifying RefreshUI show the dialog again.
        if (PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsRewarded)
        {
            PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsRewarded = false;
        }
    }

    public void RefreshUI(Protocol.SpinResp sr)
    {
        downloadTime = sr.left_time;
        UpdateDownTimer(downloadTime);
        
        foreach (var rInfo in sr.ranks)
        {
            if(rInfo.udid == PlayerInfoManager.Instance.PlayerInfo.Udid)
            {
                List<Data.RankReward> list = DataMgr.GetRankReward();
                // The last tier's endRank is the lowest place that pays, and the list must be
                // non-empty here.
                Data.RankReward rrLast = list[list.Count - 1];
                if (rInfo.rank == -1)
                {
                    mObjNoRank.SetActive(true);
                    mObjWin.SetActive(false);
                    mObjNextIn.SetActive(false);
                }
                else if (rInfo.rank <= rrLast.endRank)
                {
                    mObjNoRank.SetActive(false);
                    mObjWin.SetActive(true);
                    mObjNextIn.SetActive(false);
                    // A pool of 100000 and a ratio of 0.02 give 2000; the cast truncates any
                    // fraction.
                    rewardGold = (int)(sr.pool * DataMgr.GetRatioByRank((int)rInfo.rank));
                    mFinalRank = rInfo.rank;
                    // A zero score earns no gold even within the paid ranks.
                    if (rInfo.score == 0)
                    {
                        rewardGold = 0;
                    }
                    mLabReward.text = Util.ConvertToFormatWithOut(rewardGold.ToString());
                    mLabWinRank.text = Util.GenerateRankStr(rInfo.rank);
                    // The dialog opens only while IsRewarded is false and both gold and score are
                    // positive.
                    if (PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsRewarded == false && rewardGold > 0 && rInfo.score > 0)
                    {
                        ShowRewardDialog();
                    }
                }
                else
                {
                    mObjNoRank.SetActive(false);
                    mObjWin.SetActive(false);
                    mObjNextIn.SetActive(true);
                    mLabLast.text = Util.GenerateRankStr(rInfo.rank);
                }
            }
        }
    }


    public void UpdateDownTimer(int timer)
    {
        mLabDownTimer.text = Util.GetSecondStringToMinute(timer);
    }

    public void TimerUpdate()
    {
        if (mLabDownTimer != null)
        {
            downloadTime--;
            if (downloadTime <= 0)
            {
                downloadTime = 0;
                // Once the countdown ends, the pending reward is cleared, so a later
                // ShowRewardDialog adds 0 gold and shows rank 0.
                rewardGold = 0;
                mFinalRank = 0;
            }
            UpdateDownTimer(downloadTime);
        }
    }
}
