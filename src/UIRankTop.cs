/*
 * One top-rank entry. Init records whether the entry is the local player and shows the score. For
 * a known facebook id it uses the cached user's name, when present, and that id's texture.
 * Otherwise it shows the first six characters of the udid and either the player's own icon or a
 * generic icon.
 */
using UnityEngine;
using LuaFramework;
using Protocol = Tournament.Protocol;

public class UIRankTop : MonoBehaviour
{
    public UITexture mHeadSprite;
    public UILabel   mRankLabel;
    public UILabel   mNameLabel;
    public UILabel   mGoldLabel;
    Protocol.SpinResp.Rank mUIRank;
    bool mIsMe;
    public void Init(Protocol.SpinResp.Rank rank)
    {
        mUIRank = rank;
        if (rank.udid.Equals(PlayerInfoManager.Instance.PlayerInfo.Udid))
        {
            mIsMe = true;
        }
        else
        {
            mIsMe = false;
        }
        mRankLabel.gameObject.SetActive(true);
        mGoldLabel.text ="PTS: " + Util.ConvertToFormatWithOut(rank.score.ToString());
        
        if (PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsContainsID(rank.facebookId))
        {
            // If the id has a texture but no user record, the name label keeps its previous text.
            if (PlayerInfoManager.Instance.PlayerInfo._gateInfo.IsContainUser(rank.facebookId))
            {
                mNameLabel.text = PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetUserByID(rank.facebookId).name;
            }
            mHeadSprite.mainTexture = PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetTextureById(rank.facebookId);
        }
        else
        {
            string name = rank.udid.ToString();
            // Substring(0, 6) needs a udid of at least six characters; a shorter one throws
            // ArgumentOutOfRangeException.
            mNameLabel.text = name.Substring(0, 6);
            if (mIsMe)
            {
                mHeadSprite.mainTexture = PlayerInfoManager.Instance.PlayerInfo._gateInfo.MeIcon;
            }
            else
            {
                mHeadSprite.mainTexture = PlayerInfoManager.Instance.PlayerInfo._gateInfo.CustomIcon;
            }
        }
    }
}
