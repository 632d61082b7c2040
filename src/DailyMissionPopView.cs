/*
 * Slides in one daily-mission notice, lets the player collect its reward, then slides back out and
 * closes. Init caches the UIDailyMissionPop component once, resets the position tween to its start
 * and plays it forward. OnTweenFinish tells the two directions apart by comparing the current y
 * with the tween's from y. After the forward slide it waits two seconds, then Disappear reverses
 * the tween, and the next finish closes the view.
 */
using UnityEngine;
using LuaFramework;

public class DailyMissionPopView : AppView, IUIView
{
    LuaFramework.Manager.UIManager.UINode rootNode;
    UIDailyMissionPop _popUI;
    bool _inited = false;

    MyDailyMissionItem _missionInfo;

    public void Init(MyDailyMissionItem missionInfo)
    {
        _missionInfo = missionInfo;
        if (!_inited)
        {
            _popUI = rootNode.gameObject.GetComponent<UIDailyMissionPop>();
            _inited = true;
        }

        _popUI._tweenPosition.transform.localPosition = _popUI._tweenPosition.from;
        EventDelegate.Add(_popUI._tweenPosition.onFinished, OnTweenFinish);
        _popUI._tweenPosition.PlayForward();

        // The finished count indexes the progress list, so a 5-entry list ignores a count of 5 and
        // leaves the fill unchanged.
        int finishCount = PlayerInfoManager.Instance.PlayerInfo._missionInfo.GetFinishCount();
        if (finishCount < _popUI._progressValueList.Count)
        {
            _popUI._spProgress.fillAmount = _popUI._progressValueList[finishCount];
        }
       
        _popUI._cell.Init(_missionInfo, OnItemCollect);
    }

        void OnItemCollect(int id)
        {
            // After the claim, the gold and ui_mission_complete messages let other views refresh.
            PlayerInfoManager.Instance.PlayerInfo._missionInfo.GetMissionReward(id);
            _popUI._cell.UpdateUI();

            facade.SendMessageCommand("gold", string.Empty);
            facade.SendMessageCommand("ui_mission_complete");
        }

    void OnTweenFinish()
    {
        if (_popUI._tweenPosition.transform.localPosition.y >= _popUI._tweenPosition.from.y)
        {
            LuaFramework.Manager.UIManager.Instance.Close("UI_Daily_Mission_Pop");
        }
        else
        {
            Invoke("Disappear", 2);
        }
    }

    void Disappear()
    {
        _popUI._tweenPosition.PlayReverse();
    }

    public void BeforeShowUI(LuaFramework.Manager.UIManager.UINode node)
    {
    }

    public void AfterShowUI(LuaFramework.Manager.UIManager.UINode node)
    {
        rootNode = node;
    }

    public void BeforeCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {
    }

    public void AfterCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {
    }
}
