/*
 * Runs the mailbox popup: it lists mail rewards in a table view, lets the player collect one mail
 * or all of them, and shows a Facebook connect panel while the player is not logged in. The table
 * pulls each row through ConfigCellAtTable from the mail data. Collecting sends a DelMail request
 * per mail, adds the gold locally, and removes the mail and its cell. Opening and closing share
 * one scale tween and the isClose flag. The reversed tween ends in OnScalseFinished, which closes
 * the UI and sends the "gold" command. Server messages refresh the list or hide the Facebook
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaFramework;
using LuaFramework.Manager;
using Data;
using Tournament.Protocol;
using Tournament.SubCommand;

public class MailboxView : AppView, IUIView, OWTableViewDelegate
{
    private UIManager.UINode mRootNode;
    private OWTableView mTableView;
    private GameObject mObjClose;
    /// <summary>
    /// Height of the Facebook panel. Init replaces it with the panel widget's height, and it is
    /// used to push the mail table down while the panel shows.
    /// </summary>
    private int mHeight = 100;
    /// <summary>
    /// The table height is read once in Init, before any Facebook offset, so CloseFacebook can
    /// restore it.
    /// </summary>
    private float originHeight;
    private GameObject mObjFacebook;
    private GameObject mObjConnect;
    private GameObject mCollectAllBtn;
    private GameObject mCollectAllBtnGrey;
    private GameObject mTableMail;
    private UIFacebookBox mUIFbBox;
    /// <summary>
    /// Makes Init run only on the first show, and later shows reuse the objects and click handlers
    /// found then.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// Shared by the open and close tween callbacks to tell which direction has just finished.
    /// </summary>
    private bool isClose = false;
    private TweenScale mContentTweenS;
    public MailboxView()
	{

	}

    public void BeforeShowUI(UIManager.UINode node) {
        
    }

    public void AfterShowUI(UIManager.UINode node) {
        RegisterMessage(this, MessageList);
        mRootNode = node;
        if (!isInit) {
            Init();
            isInit = true;
        }
        // ShowUI replays the open animation and refreshes the collect-all button. UpdateList then
        // rebuilds the rows from the current mail data.
        ShowUI();
        UpdateList();
    }

    public void BeforeCloseUI(UIManager.UINode node) {
        RemoveMessage(this, MessageList);
    }

    public void AfterCloseUI(UIManager.UINode node) {

    }

    public void Init() {
        mTableView = mRootNode.transform.FindChild("content/mail/OWTableView").GetComponent<OWTableView>();// OWTableView
        mTableMail = mRootNode.transform.FindChild("content/mail").gameObject;
        mObjClose = mRootNode.transform.FindChild("content/close_btn").gameObject;
        mCollectAllBtn = mRootNode.transform.FindChild("content/inbox_collectallbutton_normal").gameObject;
        mCollectAllBtnGrey = mRootNode.transform.FindChild("content/inbox_gray").gameObject;
        mContentTweenS = mRootNode.transform.FindChild("content").GetComponent<TweenScale>();
        mObjFacebook = mRootNode.transform.FindChild("content/facebook").gameObject;

        // originHeight is captured here, before ShowFacebook may shorten the table.
        originHeight = mTableView.transform.GetComponent<OWTableView>()._height;
        mUIFbBox = mObjFacebook.GetComponent<UIFacebookBox>();
        // The Facebook box component is added if the prefab lacks it, so Init works either way.
        if (mUIFbBox == null) {
            mUIFbBox = mObjFacebook.AddComponent<UIFacebookBox>();
        }
        mUIFbBox.Init(DataMgr.GetFacebookBox(), OnBtnClick);
        mHeight = mObjFacebook.GetComponent<UIWidget>().height;
        Util.AddClick(mObjClose, OnBtnClick, "close");
        Util.AddClick(mCollectAllBtn, OnBtnClick, "collectAll");

        // Login state picks the panel layout only at first show. Later logins reach CloseFacebook
        // through user_login_msg.
        if (!PlayerInfoManager.Instance.PlayerInfo.IsLogin)
        {
            ShowFacebook();
        }
        else
        {
            CloseFacebook();
        }
    }

    /// <summary>
    /// Swaps the active and grey collect-all buttons so one of them is visible: the active one when
    /// any mail exists, the grey one when the list is empty.
    /// </summary>
    private void RefreshCollectAll() {
        if (DataManager.Instance.GetMailInfos().Count > 0) {
            mCollectAllBtn.SetActive(true);
            mCollectAllBtnGrey.SetActive(false);
        } else {
            mCollectAllBtn.SetActive(false);
            mCollectAllBtnGrey.SetActive(true);
        }
    }

    private void ShowUI() {
        isClose = false;
        // isClose has just been cleared, so OnAlphaFinished takes its open path.
        OnAlphaFinished();
        RefreshCollectAll();
    }

    /// <summary>
    /// Plays the scale tween backwards. Its onFinished reaches OnScalseFinished, which closes the
    /// UI because isClose is set.
    /// </summary>
    private void CloseUI() {
        EventDelegate.Add(mContentTweenS.onFinished, OnScalseFinished);
        mContentTweenS.PlayReverse();
    }

    /// <summary>
    /// When closing, this shuts UI_Mailbox and sends the "gold" command. Otherwise it shrinks the
    /// content to 0.001 scale, activates it, and plays the scale tween forward to open.
    /// </summary>
    private void OnAlphaFinished() {
        if (isClose) {
            UIManager.Instance.Close("UI_Mailbox", false);
            AppFacade.Instance.SendMessageCommand("gold", string.Empty);
            return;
        }
        mContentTweenS.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
        mContentTweenS.gameObject.SetActive(true);
        EventDelegate.Add(mContentTweenS.onFinished, OnScalseFinished);
        mContentTweenS.PlayForward();
    }

    /// <summary>
    /// Also fires after the opening tween, but isClose is false then, so nothing happens.
    /// </summary>
    private void OnScalseFinished() {
        if (isClose) {
            OnAlphaFinished();
        }
    }

    public void UpdateList() {
        mTableView.UpdateTable(true);
    }

    /// <summary>
    /// Table-view delegate callback. An index below the mail count gets a new cell from the
    /// UI_Mailbox_Cell prefab under the table's grid, with OnItemCollect as its collect callback.
    /// Any index at or past the count returns null.
    /// </summary>
    public OWTableViewCell ConfigCellAtTable(OWTableView table, int index)
    {
        if (index < DataMgr.GetMailInfos().Count)
        {
            MailInfo mailInfo = DataMgr.GetMailInfoByIndex(index);
            GameObject go = UIManager.Instance.LoadPrefabSync("UI_Mailbox_Cell");
            go.SetActive(true);
            GameObject cell = Util.AddChild(mTableView._uiTable.gameObject, go);
            UIMailboxCell uiCell = cell.GetComponent<UIMailboxCell>();
            if (uiCell == null)
            {
                uiCell = cell.AddComponent<UIMailboxCell>();
            }
            uiCell.Init(mailInfo, OnItemCollect);
            return uiCell;
        }
        return null;
    }

    private void OnBtnClick(GameObject go, object param) {
        switch (param.ToString()) {
            case "close":
                // Close and collect-all clicks are dropped while the table is animating.
                if (mTableView.IsAnimating) {
                    return;
                }
                MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
                isClose = true;
                CloseUI();
                break;
            case "connect":
                MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
                APIMgr.FacebookLogin();
                break;
            case "collectAll":
                if (mTableView.IsAnimating) {
                    return;
                }
                // With no network, a dialog is shown and nothing is collected.
                if (!Util.NetAvailable) {
                    UIManager.Instance.ShowCommonDialog("Please check your network and try again", null);
                    return;
                }
                if (DataManager.Instance.GetMailInfos().Count > 0){
                    OnCollectAll();
                }
                break;
        }
    }

    /// <summary>
    /// Moves the mail table down by mHeight and shortens it by the same amount. Example: with
    /// mHeight 100 and a table 600 high, the table sits 100 lower and is 500 high. The new height
    /// comes from the table's current height, not from originHeight.
    /// </summary>
    private void ShowFacebook() {
        mObjFacebook.SetActive(true);
        mTableMail.transform.localPosition = Vector3.zero;
        mTableMail.transform.localPosition += Vector3.down * mHeight;
        float height = mTableView.transform.GetComponent<OWTableView>()._height - mHeight;
        mTableView.transform.GetComponent<OWTableView>().SetHeight(height);
        UpdateList();
    }

    /// <summary>
    /// Puts the table back at its zero position and original height, then rebuilds the rows to fit.
    /// </summary>
    private void CloseFacebook() {
        mObjFacebook.SetActive(false);
        mTableMail.transform.localPosition = Vector3.zero;
        mTableView.transform.GetComponent<OWTableView>().SetHeight(originHeight);
        UpdateList();
    }

    /// <summary>
    /// For each non-null mail, this sends a DelMail of type GOLD, parses the rewardInfo JSON and
    /// credits tourReward as gold at once, without waiting for the server reply. A tourReward that
    /// is not an integer string makes long.Parse throw partway through the loop, after earlier
    /// requests were sent.
    /// </summary>
    private void OnCollectAll()
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/collectBtn");
        List<MailInfo> mails = DataMgr.GetMailInfos();
        List<MailInfo> tempList = new List<MailInfo>();
        for (int i = 0; i < mails.Count; i++)
        {
            if (mails[i] != null)
            {
                DelMail delmail = new DelMail();
                delmail.mailId = mails[i].mailId;
                delmail.udid = PlayerInfoManager.Instance.PlayerInfo.Udid;
                delmail.type = (int)MailType.GOLD;
                NetMgr.SendMessage(delmail);
                RewardInfo rInfo = JsonUtility.FromJson<RewardInfo>(mails[i].rewardInfo);
                PlayerInfoManager.Instance.PlayerInfo.AddGold(long.Parse(rInfo.tourReward));
                tempList.Add(mails[i]);
            }
        }

        // Mails are removed only after the loop, so the indexed pass over mails is not disturbed
        // if removal changes that list.
        foreach (MailInfo mInfo in tempList)
        {
            DataManager.Instance.RemoveMailInfo(mInfo);
        }
        // Animates the removal of every cell in the table's sorted list, then updates the button
        // state.
        mTableView.RemoveWithAnim(mTableView.GetSortList());
        RefreshCollectAll();
    }

    /// <summary>
    /// Collects a single mail the same way as OnCollectAll. id is the cell's table index and is
    /// used to remove just that cell after the mail entry is dropped.
    /// </summary>
    private void OnItemCollect(int id, MailInfo mailInfo)
    {
        if (mTableView.IsAnimating)
        {
            return;
        }
        if (!Util.NetAvailable)
        {
            UIManager.Instance.ShowCommonDialog("Please check your network and try again", null);
            return;
        }
        if(mailInfo!=null)
        {
            MusicManager.Instance.PlaySoundEffect("pkg_sound_common/collectBtn");
            DelMail delmail = new DelMail();
            delmail.mailId = mailInfo.mailId;
            delmail.udid = PlayerInfoManager.Instance.PlayerInfo.Udid;
            delmail.type = (int)MailType.GOLD;
            NetMgr.SendMessage(delmail);
            RewardInfo rInfo = JsonUtility.FromJson<RewardInfo>(mailInfo.rewardInfo);
            PlayerInfoManager.Instance.PlayerInfo.AddGold(long.Parse(rInfo.tourReward));
            DataMgr.RemoveMailInfo(mailInfo);
            mTableView.RemoveCellByIndex(id);
            RefreshCollectAll();
        }
    }

    public override void OnMessage(IMessage message) {
        string name = message.Name;
        object body = message.Body;
        switch (name) {
            case "ResDelMail":
                // Only the cast happens here, and a body of another type throws
                // InvalidCastException.
                DelMailResp resp = (DelMailResp)body;
                break;
            case "ResTotalMail":
                // A fresh mail list from the server rebuilds the rows and the button state.
                UpdateList();
                RefreshCollectAll();
                break;
            case "user_login_msg":
                CloseFacebook();
                break;
        }
    }

    /// <summary>
    /// Each read builds a new list, so registration and removal get separate lists with the same
    /// contents.
    /// </summary>
    private List<string> MessageList {
        get {
            var messages = new List<string>();
            messages.Add("ResDelMail");
            messages.Add("ResTotalMail");
            messages.Add("user_login_msg");
            return messages;
        }
    }
}
