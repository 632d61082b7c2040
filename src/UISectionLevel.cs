/*
 * Fills the level-up popup with the player's level, the given gold and VIP strings, and the
 * section's maximum bet. ShowUI slides it in and sends a "gold" command through the facade, and
 * CloseUI plays the slide backwards.
 */
using UnityEngine;
using Data;
using LuaFramework;

public class UISectionLevel : AppView
{
    public UILabel mLabLevel;
    public UILabel mLabCoin;
    public UILabel mLabVipPoint;
    public UILabel mLabMaxBet;
    public TweenPosition mTweenLevel;

    public void UpdateUI(string gold, string vipPts)
    {
        int level = PlayerInfoManager.Instance.PlayerInfo.Level;
        Level currentLevel = DataMgr.GetLevelByIdx(level);
        mLabLevel.text = level.ToString();
        mLabCoin.text = Util.ConvertToFormatWithOut(gold);
        mLabVipPoint.text = Util.ConvertToFormatWithOut(vipPts);
        // The maximum bet is the current section's bets entry at the index DataMgr reports as the
        // maximum.
        mLabMaxBet.text = Util.ConvertToFormatWithOut(DataMgr.GetSection().bets[DataMgr.GetMaxBetInex()].ToString());
    }

    public void ShowUI()
    {
        mTweenLevel.PlayForward();
        facade.SendMessageCommand("gold", string.Empty);
    }

    public void CloseUI()
    {
        mTweenLevel.PlayReverse();
    }
}
