/*
 * One leaderboard row. Init stores the rank entry, writes the rank and score text, and checks by
 * udid whether the entry is the local player. For that player it shows the "win to rank" label
 * only when unranked. Finally it picks a head texture: the cached one for the facebook id, else
 * the player's own icon, else a generic icon.
 */
using UnityEngine;
using LuaFramework;
using Tournament;
using Protocol = Tournament.Protocol;

public class UIRankItem : MonoBehaviour
{
    public UITexture mSpriteHead;
    public UILabel mLabRank;
    public UILabel mLabScore;
    public UILabel mLabWinToRank;

    bool mIsMe;
    Protocol.SpinResp.Rank mRankData;

    public void Init(Protocol.SpinResp.Rank rank)
    {
        mRankData = rank;
        mLabRank.text = Util.GenerateRankStr(rank.rank);
        mLabScore.text = "PTS: " + Util.ConvertToFormatWithOut(rank.score.ToString());

        // For the local player's row, RefreshFacebookUI may set the head texture. The head
        // selection further down runs afterwards and assigns mainTexture in each of its branches,
        // replacing that value.
        if (rank.udid.Equals(PlayerInfoManager.Instance.PlayerInfo.Udid))
        {
            mIsMe = true;
            RefreshFacebookUI();
            // A rank of -1 means the player holds no place, so the prompt label is shown instead.
            if (rank.rank == -1)
            {
                mLabWinToRank.gameObject.SetActive(true);
            }
            else
            {
                mLabRank.text = Util.GenerateRankStr(rank.rank);
                mLabWinToRank.gameObject.SetActive(false);
            }
        }
        else
        {
            mIsMe = false;
            mLabWinToRank.gameObject.SetActive(false);
        }
       

        // The tint is reset to white because rows are reused.
        mSpriteHead.color = Color.white;
        // Texture lookup order: a cached texture for the facebook id first, then the local
        // player's icon, then a generic icon.
        if (PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsContainsID(rank.facebookId))
        {
            mSpriteHead.mainTexture = PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetTextureById(rank.facebookId);
        }
        else if (mIsMe)
        {
            mSpriteHead.mainTexture = PlayerInfoManager.Instance.PlayerInfo._gateInfo.MeIcon;
        }
        else
        {
            mSpriteHead.mainTexture = PlayerInfoManager.Instance.PlayerInfo._gateInfo.CustomIcon;
        }
    }

    /// <summary>
	/// Refreshs the facebook UI.
	/// </summary>
	private void RefreshFacebookUI()
    {
        if (PlayerInfoManager.Instance.PlayerInfo.IsLogin)
        {
            mSpriteHead.mainTexture = PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetTextureById(mRankData.facebookId);
        }
    }
}
