/*
 * Shows the bonus wheel. Init writes the sorted bonus values onto the wheel labels and hands the
 * wheel the recorded bonus angle and FinishCallBack. The spin button starts the wheel. When the
 * wheel stops, FinishCallBack waits two seconds in CloseDelay, then sends Bonus_Finish and closes
 * the popup.
 */
using LuaFramework;
using LuaFramework.Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusView : AppView, IUIView
{
    private UIManager.UINode rootNode;
    private UILuckyWheel mUI;
    private bool mIsInit = true;

    public BonusView()
    {
    }

    public void AfterCloseUI(UIManager.UINode node)
    {
    }

    public void AfterShowUI(UIManager.UINode node)
    {
        this.rootNode = node;
        this.Init();
    }

    public void BeforeCloseUI(UIManager.UINode node)
    {
    }

    public void BeforeShowUI(UIManager.UINode node)
    {
    }

    private IEnumerator CloseDelay()
    {
        yield return new WaitForSeconds(2f);
        this.facade.SendMessageCommand("Bonus_Finish", null);
        UIManager.Instance.Close("UI_Bonus", false);
    }

    private void FinishCallBack()
    {
        Debug.Log("Wheel Of Fortune:" + RecordMgr.GetBonus().angel + "   " + RecordMgr.GetBonus().value);
        base.StartCoroutine(this.CloseDelay());
    }

    public void Init()
    {
        int i;
        // The wheel and the spin click are bound on the first showing only, so later showings
        // don't add a second handler; labels and angle are set every time.
        if (this.mIsInit)
        {
            this.mUI = this.rootNode.gameObject.GetComponent<UILuckyWheel>();
            Util.AddClick(this.mUI.mBtnSpin, new Action<GameObject, object>(this.OnClickEvent), "spin");
            this.mIsInit = false;
        }
        List<Data.Bonus> sortBonusList = DataMgr.GetSortBonusList();
        i = 0;
        // Stops at the shorter of the two lists: with 8 values and 6 labels, only the first 6
        // values are shown.
        while ((i < sortBonusList.Count) && (i < this.mUI.mLabelList.Count))
        {
            this.mUI.mLabelList[i].text = sortBonusList[i].value.ToString();
            i++;
        }
        this.mUI.Init(RecordMgr.GetBonus().angel, new Action(this.FinishCallBack));
    }

    private void OnClickEvent(GameObject go, object param)
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        string str = param as string;
        // Presses are ignored while the wheel is already spinning.
        if (str.Equals("spin") && !this.mUI.IsSpin)
        {
            MusicMgr.PlaySoundEffect("pkg_sound_scene/daily-wheel-spin");
            this.mUI.PlayScroll();
        }
    }
}
