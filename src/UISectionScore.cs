/*
 * Writes the bet, win and freespin counter labels through Util.ConvertToFormat, each with its own
 * number and colour pair. Init zeroes the win label, zeroes the freespin counter in freespin
 * sections, and shows the current bet from the player's gate info.
 */
using UnityEngine;
using LuaFramework;

public class UISectionScore : MonoBehaviour {

    public UILabel mLabBet;
    public UILabel mLabWin;
    public UILabel mLabFreespin;

    public void Init(bool isFreespin)
    {
        if (isFreespin)
        {
            // Outside freespin sections the freespin label is left untouched.
            UpdateFreespin("0"); 
        }
        UpdateBetContent(PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetCurBet().ToString());
        UpdateWinContent("0");
    }

    public void UpdateBetContent(string body)
    {
        mLabBet.text = Util.ConvertToFormat(body.ToString(), 7, "[5c5c5c]", "[ffffff]");
    }

    public void UpdateWinContent(string body)
    {
        mLabWin.text = Util.ConvertToFormat(body.ToString(), 11, "[5c0000]", "[ff0000]");
    }

    public void UpdateFreespin(string body)
    {
        mLabFreespin.text = Util.ConvertToFormat(body.ToString(), 2, "[005858]", "[00f1f2]");
    }
}
