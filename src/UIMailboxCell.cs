/*
 * Fills one mailbox row. Init parses the mail's JSON reward, writes the rank text for tournament
 * mail and the coin amount, and wires the collect button. A click then reports the cell's row
 * index and the mail to the stored callback.
 */
using Tournament;
using Protocol = Tournament.Protocol;

using System;
using UnityEngine;

public class UIMailboxCell : OWTableViewCell
{
    public enum MailType
    {
        MAIL_TYPE_TOURNAMENT = 1,
        MAIL_TYPE_CODE       = 2
    }
    public UISprite iconSprite;
    public UILabel coinsLabel;
    public UILabel descLabel;
    public GameObject collectBtn;

    private Action<int, Protocol.MailInfo> callBack;
    private Protocol.MailInfo mailInfo;
    private Data.RewardInfo rewardInfo;

    public void Init(Protocol.MailInfo info, Action<int, Protocol.MailInfo> callback)
    {
        mailInfo = info;
        callBack = callback;
        // Every mail's rewardInfo carries its reward; tournament mail also names the rank.
        switch ((MailType)info.type)
        {
            case MailType.MAIL_TYPE_TOURNAMENT:
                rewardInfo = JsonUtility.FromJson<Data.RewardInfo>(mailInfo.rewardInfo);
                // info.content is a format string. Its {0} receives the rank text wrapped in an
                // NGUI colour tag, [00fffc]...[-].
                descLabel.text = string.Format(info.content, "[00fffc]" + LuaFramework.Util.GenerateRankStr(rewardInfo.rank) + "[-]");
                break;
            case MailType.MAIL_TYPE_CODE:
                rewardInfo = JsonUtility.FromJson<Data.RewardInfo>(mailInfo.rewardInfo);
                break;
        }
        coinsLabel.text = LuaFramework.Util.ConvertToFormatWithOut(rewardInfo.tourReward);
        LuaFramework.Util.AddClick(collectBtn, OnClick, "collect");
    }

    private void OnClick(GameObject go, object param)
    {
        // param is the tag passed to AddClick, and only "collect" triggers the callback.
        switch (param.ToString())
        {
            case "collect":
                if (callBack != null)
                    callBack(base.Index, mailInfo);
                break;
        }
    }
}
