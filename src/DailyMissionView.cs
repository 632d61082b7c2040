/*
 * Runs the daily-mission panel: a popup that scales in, a table of mission cells, per-mission
 * collect, a collect-all button and a completion reward. AfterShowUI stores the node and calls
 * Init, which wires the buttons once, plays the scale tween and rebuilds state through RefreshUI
 * and RefreshTable. The table pulls its cells from ConfigCellAtTable using _missionList. While
 * enabled, the view listens for purchase and mission-complete messages and refreshes only after
 * Init has run.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaFramework;

public class DailyMissionView : AppView, IUIView, OWTableViewDelegate
{
    LuaFramework.Manager.UIManager.UINode rootNode;
    /// <summary>
    /// Guards the one-time button wiring and lets OnMessage skip refreshes before the UI component
    /// is found.
    /// </summary>
    bool _inited = false;

    UIDailyMission _uiDailyMission;

    List<MyDailyMissionItem> _missionList = new List<MyDailyMissionItem>();

    void Init()
    {
        if (!_inited)
        {
            _uiDailyMission = rootNode.gameObject.GetComponent<UIDailyMission>();

            Util.AddClick(_uiDailyMission._btnClose, OnBtnClick, "close");
            Util.AddClick(_uiDailyMission._btnReward, OnBtnClick, "reward");
            Util.AddClick(_uiDailyMission.mBtnCollectAll, OnBtnClick, "collectAll");

            _inited = true;
        }

        // Starting at 0.001 puts x below the 0.2 threshold that OnTweenFinish uses to detect a
        // finished reverse play, so the forward play must end above it for the panel to stay open.
        _uiDailyMission._tweenScale.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
        _uiDailyMission._tweenScale.gameObject.SetActive(true);
        EventDelegate.Add(_uiDailyMission._tweenScale.onFinished, OnTweenFinish);
        _uiDailyMission._tweenScale.PlayForward();

        _uiDailyMission._labelReward.text = Util.ConvertToFormatWithOut(PlayerInfoManager.Instance.PlayerInfo._missionInfo._baseInfo.completeRewardCoin.ToString());
        _uiDailyMission._labelReward_Complete.text = Util.ConvertToFormatWithOut(PlayerInfoManager.Instance.PlayerInfo._missionInfo._baseInfo.completeRewardCoin.ToString());

        RefreshUI();
        RefreshTable();
    }

    void RefreshUI()
    {
        var missionInfo = PlayerInfoManager.Instance.PlayerInfo._missionInfo;
        // There are three states. Unfinished, or finished and claimed, shows the table and the
        // collect-all button. Finished but unclaimed hides both and shows the completion block
        // instead.
        if (missionInfo.IsFinish)
        {
            if (missionInfo._isGetReward)
            {
                _uiDailyMission._table.gameObject.SetActive(true);
                //top
                _uiDailyMission._objComplete.SetActive(false);
                _uiDailyMission.mObjUnfinish.SetActive(true);
                //Bottom
                _uiDailyMission.mBtnCollectAll.SetActive(true);
            }
            else
            {
                _uiDailyMission._table.gameObject.SetActive(false);
                //top
                _uiDailyMission._objComplete.SetActive(true);
                _uiDailyMission.mObjUnfinish.SetActive(false);
                //Bottom
                _uiDailyMission.mBtnCollectAll.SetActive(false);
            }
        }
        else
        {
            _uiDailyMission._table.gameObject.SetActive(true);
            //top
            _uiDailyMission._objComplete.SetActive(false);
            _uiDailyMission.mObjUnfinish.SetActive(true);
            //Bottom
            _uiDailyMission.mBtnCollectAll.SetActive(true);
        }

        // finishCount indexes _progressValueList; a count equal to or past its length leaves the
        // fill amount as it was.
        int finishCount = missionInfo.GetFinishCount();
        if (finishCount < _uiDailyMission._progressValueList.Count)
        {
            _uiDailyMission._spProgress.fillAmount = _uiDailyMission._progressValueList[finishCount];
        }

        // Runs last so that the collect-all state from IsRewardAvaliable overrides the
        // mBtnCollectAll visibility set above.
        RefreshCollectAll();
    }

    void RefreshTable()
    {
        // The list must be replaced before UpdateTable, because ConfigCellAtTable reads
        // _missionList by index.
        _missionList = PlayerInfoManager.Instance.PlayerInfo._missionInfo.GetSortList();

        _uiDailyMission._table.Reset(false);
        _uiDailyMission._table.UpdateTable(true);
    }

    void RefreshCollectAll()
    {
        if (PlayerInfoManager.Instance.PlayerInfo._missionInfo.IsRewardAvaliable())
        {
            _uiDailyMission.mBtnCollectAll.SetActive(true);
            _uiDailyMission.mBtnCollectAllGrey.SetActive(false);
        }
        else
        {
            _uiDailyMission.mBtnCollectAll.SetActive(false);
            _uiDailyMission.mBtnCollectAllGrey.SetActive(true);
        }
    }

    public OWTableViewCell ConfigCellAtTable(OWTableView table, int index)
    {
        if (index < _missionList.Count)
        {
            // Each configured cell adds a new copy of the prefab under the table's UITable and
            // binds it to the mission at that index.
            GameObject go = LuaFramework.Manager.UIManager.Instance.LoadPrefabSync("UI_Daily_Mission_Cell");

            GameObject missionCellGo = Util.AddChild(_uiDailyMission._table._uiTable.gameObject, go);
            UIDailyMissionCell missionCell = missionCellGo.GetComponent<UIDailyMissionCell>();
            missionCell.Init(_missionList[index], OnItemCollect);

            return missionCell;
        }

        return null;
    }
    void OnItemCollect(int id)
    {
        // Ignored while the table is animating, so one removal cannot start during another; the
        // click then has no effect.
        if (_uiDailyMission._table.IsAnimating)
        {
            return;
        }

        LuaFramework.Manager.MusicManager.Instance.PlaySoundEffect("pkg_sound_common/collectBtn");

        //快速删除cell
        int index = -1;
        foreach (var cell in _uiDailyMission._table._cellList)
        {
            UIDailyMissionCell itemCell = cell.gameObject.GetComponent<UIDailyMissionCell>();
            if (itemCell != null && itemCell.MissionID == id)
            {
                index = cell.Index;
                break;
            }
        }
        _uiDailyMission._table.RemoveCellByIndex(index);

        PlayerInfoManager.Instance.PlayerInfo._missionInfo.GetMissionReward(id);

        RefreshCollectAll();
    }

    void OnBtnClick(GameObject go, object param)
    {
        // param is the string passed to Util.AddClick in Init: close, reward or collectAll.
        switch (param.ToString())
        {
            case "close":
                // Close is ignored during a table animation. Otherwise the scale plays in reverse,
                // and OnTweenFinish closes the panel once x drops below 0.2.
                if (_uiDailyMission._table.IsAnimating)
                {
                    return;
                }
                EventDelegate.Add(_uiDailyMission._tweenScale.onFinished, OnTweenFinish);
                _uiDailyMission._tweenScale.PlayReverse();

                MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
                break;
            case "reward":
                // Claims the overall completion reward, and RefreshUI then redraws the top and
                // bottom blocks from the updated mission state.
                PlayerInfoManager.Instance.PlayerInfo._missionInfo.GetTotalReward();

                LuaFramework.Manager.MusicManager.Instance.PlaySoundEffect("pkg_sound_common/collectBtn");

                RefreshUI();
                break;
            case "collectAll":
                if (_uiDailyMission._table.IsAnimating)
                {
                    return;
                }

                if (PlayerInfoManager.Instance.PlayerInfo._missionInfo.IsRewardAvaliable())
                {
                    LuaFramework.Manager.MusicManager.Instance.PlaySoundEffect("pkg_sound_common/collectBtn");

                    // Gathers every cell whose Collectable flag is set so they are removed in one
                    // animation, then all rewards are claimed at once.
                    List<OWTableViewCell> cellList = new List<OWTableViewCell>();
                    foreach (var cell in _uiDailyMission._table._cellList)
                    {
                        UIDailyMissionCell itemCell = cell.gameObject.GetComponent<UIDailyMissionCell>();
                        if (itemCell != null && itemCell.Collectable)
                        {
                            cellList.Add(cell);
                        }
                    }
                    _uiDailyMission._table.RemoveWithAnim(cellList);

                    PlayerInfoManager.Instance.PlayerInfo._missionInfo.GetMissionRewardAll();

                    RefreshCollectAll();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fires after both forward and reverse plays, and only a scale under 0.2 counts as closed.
    /// Closing snaps the scale to zero, closes the node and sends the gold and ui_mission_complete
    /// messages.
    /// </summary>
    void OnTweenFinish()
    {
        if (_uiDailyMission._tweenScale.transform.localScale.x < 0.2f)
        {
            _uiDailyMission._tweenScale.transform.localScale = Vector3.zero;
            LuaFramework.Manager.UIManager.Instance.Close("UI_Daily_Mission");

            AppFacade.Instance.SendMessageCommand("gold", string.Empty);
            AppFacade.Instance.SendMessageCommand("ui_mission_complete");
        }
    }

    public void BeforeShowUI(LuaFramework.Manager.UIManager.UINode node)
    {
    }

    public void AfterShowUI(LuaFramework.Manager.UIManager.UINode node)
    {
        rootNode = node;
        Init();
    }

    public void BeforeCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {
    }

    public void AfterCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {
    }

    /// <summary>
    /// Builds a new list on each access, so registering and removing use the same two names.
    /// </summary>
    List<string> MessageList
    {
        get
        {
            List<string> messageList = new List<string>();

            messageList.Add("store_after_buy_success");
            messageList.Add("ui_mission_complete");

            return messageList;
        }
    }

    /// <summary>
    /// Registration follows the enabled state, so messages arrive only while the panel is active.
    /// </summary>
    void OnEnable()
    {
        RegisterMessage(this, MessageList);
    }

    void OnDisable()
    {
        RemoveMessage(this, MessageList);
    }

    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        object body = message.Body;

        switch (name)
        {
            case "store_after_buy_success":
                if (_inited)
                {
                    RefreshUI();
                    RefreshTable();
                }
                break;
            case "ui_mission_complete":
                if (_inited)
                {
                    RefreshTable();
                }
                break;
        }
    }
}
