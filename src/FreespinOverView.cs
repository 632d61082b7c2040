/*
 * Shows the end-of-free-spin total. The top letters slide in, then a lightbox appears and Update
 * counts the coin label up from zero to FreespinTotalCoins. OnFinished handles the top tween's
 * finish: when isClose is false it starts the count, and when it is true it resets the tween,
 * closes UI_FreespinOver and zeroes the stored total. Reaching the target starts WaitCanStop,
 * which after one second sets isClose and isClick so that a mask click can close the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaFramework;

public class FreespinOverView : AppView, IUIView
{

    LuaFramework.Manager.UIManager.UINode rootNode;

    int letterCount = 6;

    GameObject closeBtn;

    GameObject tweenTop;

    GameObject tweenBottom;

    UILabel coinLabel;

    bool isClose;

    bool isClick;

    /// <summary>
    /// Keeps Update advancing the label each frame until the count reaches its target.
    /// </summary>
    bool isTweenGold;

    long tweenCurValue;

    long tweenTarget;

    long tweenStep;

    GameObject goldJump;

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
    /// 初始化界面
    /// </summary>
    public void Init()
    {
        closeBtn = rootNode.transform.FindChild("mask").gameObject;
        goldJump = rootNode.transform.FindChild("content/Top/gold_diaoluo").gameObject;
        tweenTop = rootNode.transform.FindChild("content/bigwin_letter/YOUWIN").gameObject;
        tweenBottom = rootNode.transform.FindChild("content/bigwin_lightbox").gameObject;
        coinLabel = rootNode.transform.FindChild("content/bigwin_lightbox/number").GetComponent<UILabel>();
        coinLabel.text = "0";

        goldJump.SetActive (false);
        isClose = false;
        MusicMgr.PlaySoundEffect("pkg_sound_scene/bigwin_freespin_end");
        EventDelegate.Add (tweenTop.transform.GetComponent<TweenPosition> ().onFinished, OnFinished);


        tweenTop.transform.GetComponent<TweenPosition>().PlayForward();
        tweenBottom.SetActive(false);
       
        Util.AddClick(closeBtn, OnClickEvent, "close");
    }

    void Update()
    {
        if (isTweenGold)
        {

            TweenValue(tweenTarget, tweenStep, ref tweenCurValue);
            coinLabel.text = Util.ConvertToFormatWithOut(tweenCurValue.ToString());
        }
    }


    void OnFinished()
    {

        if (isClose)
        {
            tweenTop.transform.GetComponent<TweenPosition>().ResetToBeginning();
            LuaFramework.Manager.UIManager.Instance.Close("UI_FreespinOver");
            PlayerInfoManager.Instance.PlayerInfo._gateInfo.FreespinTotalCoins = 0;
        }
        else
        {
            goldJump.SetActive (true);
			tweenBottom.SetActive(true);
            tweenTarget = PlayerInfoManager.Instance.PlayerInfo._gateInfo.FreespinTotalCoins;
            // The count advances by a thirtieth of the total each frame. For example, 1000 coins
            // gives a step of 33, and the 31st frame clamps to 1000. Totals under 30 use a step of
            // 1, and a total of 0 stops on the first frame.
            tweenStep = tweenTarget / 30;
            if (tweenStep < 1)
            {
                tweenStep = 1;
            }
            tweenCurValue = 0;
            isTweenGold = true;
        }
    }

    public IEnumerator WaitCanStop()
    {
        yield return new WaitForSeconds(1);
        isClose = true;
        isClick = true;
    }

    void OnClickEvent(GameObject go, object param)
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        switch (param.ToString())
        {
            //关闭
            case "close":
                // Before WaitCanStop completes, isClick is false and a click only skips the count
                // to its end. Once both flags are set, a click clears isClick, hides the coin
                // effect and calls OnFinished, which closes the view because isClose is set.
                if (isClick)
                {
                    isClick = false;
                    if (!isClose)
                    {
                        return;
                    }
                    goldJump.SetActive(false);
                    OnFinished();
                }
                if (isTweenGold)
                {
                    tweenCurValue = tweenTarget;
                    StartCoroutine(WaitCanStop());
                }
                break;
        }
    }
    /// <summary>
    /// Moves cur one step toward target in either direction and clamps it at the target. On
    /// reaching the target it stops the per-frame update, stops the coin roll sound and starts
    /// WaitCanStop.
    /// </summary>
    void TweenValue(long target, long step, ref long cur)
    {
        if (target == cur)
        {
            isTweenGold = false;
            StartCoroutine(WaitCanStop());
            MusicMgr.StopSoundEffect("pkg_sound_common/coins_roll_normal");
            return;
        }

        if (target > cur)
        {
            cur += step;

            if (cur > target)
            {
                cur = target;
                isTweenGold = false;
                StartCoroutine(WaitCanStop());
                MusicMgr.StopSoundEffect("pkg_sound_common/coins_roll_normal");
            }
        }
        else
        {
            cur -= step;
            if (cur < target)
            {
                cur = target;
                isTweenGold = false;
                StartCoroutine(WaitCanStop());
                MusicMgr.StopSoundEffect("pkg_sound_common/coins_roll_normal");
            }
        }

    }
}
