/*
 * Plays the big-win popup. The title tween runs first. Then the lower panel appears and its label
 * counts up from zero to the player's big-win coin total over about 30 frames. Init arms the title
 * tween so that its end calls OnFinished, which starts the count. Update then advances the count
 * through TweenValue each frame. When the count ends, WaitCanStop waits one second and then sets
 * isClose and isClick. Only after that does a click on the mask close the popup, by calling
 * OnFinished again, which now takes its closing branch.
 */
using LuaFramework;
using LuaFramework.Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigWinView : AppView, IUIView
{
    private UIManager.UINode rootNode;
    private GameObject closeBtn;
    private GameObject shareBtn;
    private GameObject tweenTop;
    private GameObject tweenBottom;
    private UILabel coinLabel;
    /// <summary>
    /// Once true, OnFinished closes the popup instead of starting the count. WaitCanStop sets it
    /// together with isClick, and Init clears it.
    /// </summary>
    private bool isClose;
    private bool isClick;
    private int letterCount = 6;
    private bool isTweenClose;
    private bool isTweenGold;
    /// <summary>
    /// Passed by ref to TweenValue, which moves this field directly; Update shows it in coinLabel
    /// after each step.
    /// </summary>
    private long tweenCurValue;
    private long tweenTarget;
    private long tweenStep;
    private GameObject goldJump;
    private GameObject flowCoin;

    public BigWinView()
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

    public void Init()
    {
        this.closeBtn = this.rootNode.transform.FindChild("mask").gameObject;
        this.tweenTop = this.rootNode.transform.FindChild("content/bigwin_letter/BIGWIN").gameObject;
        this.tweenBottom = this.rootNode.transform.FindChild("content/bigwin_lightbox").gameObject;
        this.goldJump = this.rootNode.transform.FindChild("content/Top/gold_diaoluo").gameObject;
        this.shareBtn = this.rootNode.transform.FindChild("content/bigwin_lightbox/share_btn").gameObject;
        this.coinLabel = this.rootNode.transform.FindChild("content/bigwin_lightbox/number").GetComponent<UILabel>();
        this.coinLabel.text = "0";
        this.tweenBottom.SetActive(false);
        this.goldJump.SetActive(false);
        this.isClose = false;
        this.isClick = false;
        MusicMgr.PlaySoundEffect("pkg_sound_scene/bigwin_freespin_end");
        // When this tween ends, isClose is still false, so OnFinished starts the coin count rather
        // than closing.
        EventDelegate.Add(this.tweenTop.transform.GetComponent<TweenPosition>().onFinished, new EventDelegate.Callback(this.OnFinished));
        this.tweenTop.transform.GetComponent<TweenPosition>().PlayForward();
        Util.AddClick(this.closeBtn, new Action<GameObject, object>(this.OnClickEvent), "close");
        Util.AddClick(this.shareBtn, new Action<GameObject, object>(this.OnClickEvent), "share");
    }

    private void OnClickEvent(GameObject go, object param)
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        string str = param as string;
        if (str != "close")
        {
            if (str == "share")
            {
                APIMgr.FacebookShare();
            }
        }
        else
        {
            // Closing needs isClick, which WaitCanStop sets one second after the count ends.
            // Before that, a close click only plays the click sound or skips the count.
            if (this.isClick)
            {
                this.facade.SendMessageCommand("gold_plug_anim", string.Empty);
                this.isClick = false;
                if (!this.isClose)
                {
                    return;
                }
                this.goldJump.SetActive(false);
                this.OnFinished();
            }
            if (this.isTweenGold)
            {
                // Skips the count. With the current value equal to the target, the next Update
                // reaches TweenValue's equal branch, which ends the count and starts WaitCanStop.
                this.tweenCurValue = this.tweenTarget;
                base.StartCoroutine(this.WaitCanStop());
            }
        }
    }

    private void OnFinished()
    {
        if (!this.isClose)
        {
            this.goldJump.SetActive(true);
            this.tweenBottom.SetActive(true);
            MusicMgr.PlaySoundEffect("pkg_sound_scene/GoldFromSky");
            this.tweenTarget = PlayerInfoManager.Instance.PlayerInfo._gateInfo.BigWinCoins;
            // Integer division: 3,000 coins gives a step of 100. A total under 30 steps by 1.
            this.tweenStep = this.tweenTarget / 30L;
            if (this.tweenStep < 1L)
            {
                this.tweenStep = 1L;
            }
            this.tweenCurValue = 0L;
            this.isTweenGold = true;
        }
        else
        {
            this.tweenTop.transform.GetComponent<TweenPosition>().ResetToBeginning();
            UIManager.Instance.Close("UI_BigWin", false);
            this.facade.SendMessageCommand("BigWin_Finish", string.Empty);
        }
    }

    private IEnumerator WaitCanStop()
    {
        yield return new WaitForSeconds(1f);
        this.isClose = true;
        this.isClick = true;
    }

    /// <summary>
    /// Moves cur one step toward target from either side and clamps on overshoot. Example: a target
    /// of 3,050 gives a step of 101. After 30 frames cur is 3,030; the 31st step gives 3,131, which
    /// is clamped to 3,050 and ends the count.
    /// </summary>
    private void TweenValue(long target, long step, ref long cur)
    {
        if (target != cur)
        {
            if (target <= cur)
            {
                cur -= step;
                if (cur < target)
                {
                    cur = target;
                    this.isTweenGold = false;
                    base.StartCoroutine(this.WaitCanStop());
                    MusicMgr.StopSoundEffect("pkg_sound_common/coins_roll_normal", false);
                }
            }
            else
            {
                cur += step;
                if (cur > target)
                {
                    cur = target;
                    this.isTweenGold = false;
                    base.StartCoroutine(this.WaitCanStop());
                    MusicMgr.StopSoundEffect("pkg_sound_common/coins_roll_normal", false);
                }
            }
        }
        else
        {
            this.isTweenGold = false;
            base.StartCoroutine(this.WaitCanStop());
            MusicMgr.StopSoundEffect("pkg_sound_common/coins_roll_normal", false);
        }
    }

    /// <summary>
    /// Does work only while isTweenGold is set, so the label stays at its last value once the count
    /// ends.
    /// </summary>
    private void Update()
    {
        if (this.isTweenGold)
        {
            this.TweenValue(this.tweenTarget, this.tweenStep, ref this.tweenCurValue);
            this.coinLabel.text = Util.ConvertToFormatWithOut(this.tweenCurValue.ToString());
        }
    }
}
