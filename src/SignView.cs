/*
 * Runs the daily sign-in reward screen. Init highlights the current day among the reward slots and
 * works out the total as that day's reward times the VIP multiplier. It then starts WaitForNumber,
 * which fades in a mask, reveals the base reward and the VIP percentage, and sets isTweenGold so
 * Update counts the total label up each frame. When the count passes the target, TweenValue
 * enables collecting. Collecting records the time, marks the sign, adds the gold and runs
 * FinishedDaily, which hides and closes the screen and notifies the mission and gold listeners.
 */
using DG.Tweening;
using LuaFramework;
using LuaFramework.Manager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UINode = LuaFramework.Manager.UIManager.UINode;



public class SignView : AppView, IUIView
{
    private UINode rootNode;
    private GameObject collectBtn, collectGray, clonsePanel, vipMask, sign, header, maskFullScreen, floor, goldEffect1, goldEffect2, mVip_icon;
    private GameObject currentSign, currentDay;

    private Transform panelEffect;

    private TweenAlpha maskTween;

    private UILabel baseBonusLabel;
    private UILabel multiLabel;
    private UILabel vipBonusLabel;
    private UILabel totalLabel;

    /// <summary>
    /// isTweenGold turns the count-up in Update on. isCanPlay and isClose both become true only
    /// when the count ends, and they gate collecting and the close sequence.
    /// </summary>
    private bool isClose;
    private bool isTweenGold;
    private bool isCanPlay;

    /// <summary>
    /// tweenCurValue is the figure shown while counting, tweenTarget is the final total, tweenStep
    /// is the per-frame increase, and baseCount is the current day's reward before the VIP
    /// multiplier.
    /// </summary>
    private int tweenCurValue, tweenTarget, tweenStep, baseCount;

    private MySignInfo signInfo;
    public SignView()
    {
    }

    public void BeforeShowUI(UINode node)
    {
        Debug.Log("HelpView..BeforeShowUI");
    }

    public void AfterShowUI(UINode node)
    {
        Debug.Log("HelpView..AfterShowUI");
        this.rootNode = node;
        this.Init();
    }

    public void BeforeCloseUI(UINode node)
    {
        Debug.Log("HelpView..BeforeCloseUI");
    }

    public void AfterCloseUI(UINode node)
    {
        Debug.Log("HelpView..AfterCloseUI");
    }

    /// <summary>
    /// Must run after AfterShowUI has set rootNode. SignTimes is treated as a 1-based day number:
    /// slot i matches day i, and rewards[times - 1] is the base reward, so times must lie between 1
    /// and the reward count.
    /// </summary>
    public void Init()
    {
        maskFullScreen = rootNode.transform.FindChild("Mask").gameObject;
        collectBtn = rootNode.transform.FindChild("sign/button/collect_btn").gameObject;
        collectGray = rootNode.transform.FindChild("sign/button/collect_gray").gameObject;
        goldEffect1 = rootNode.transform.FindChild("sign/reward/bonus/goldEffect").gameObject;
        goldEffect2 = rootNode.transform.FindChild("sign/reward/vipbonus/goldEffect").gameObject;

        mVip_icon = rootNode.transform.FindChild("header/sign_vip").gameObject;

        maskTween = maskFullScreen.transform.GetComponent<TweenAlpha>();
        panelEffect = rootNode.transform.FindChild("sign/day/Panel");
        sign = rootNode.transform.FindChild("sign").gameObject;
        header = rootNode.transform.FindChild("header").gameObject;
        floor = rootNode.transform.FindChild("floor").gameObject;
        baseBonusLabel = rootNode.transform.FindChild("sign/reward/bonus/Label").GetComponent<UILabel>();
        vipBonusLabel = rootNode.transform.FindChild("sign/reward/vipbonus/Label").GetComponent<UILabel>();
        baseBonusLabel.text = string.Empty;
        vipBonusLabel.text = string.Empty;
        signInfo = PlayerInfoManager.Instance.PlayerInfo.mSignInfo;
        int times = signInfo.SignTimes;

        List<int> rewards = signInfo.mSignInfo.rewardList;
        // The collect button starts hidden behind its gray version and is swapped in only when the
        // count-up finishes.
        collectBtn.SetActive(false);
        collectGray.SetActive(true);

        // Each slot i needs a Day object numbered i with mask_light and a numbered Mask_ child,
        // which in turn holds Label, a numbered frame_ child and Mask. Every slot is reset to
        // unlit and given its formatted reward.
        for (int i = 1; i <= rewards.Count; i++)
        {
            GameObject maskLight = rootNode.transform.FindChild("sign/day/Day" + i + "/mask_light").gameObject;
            GameObject mask = rootNode.transform.FindChild("sign/day/Day" + i + "/Mask_" + i).gameObject;

            GameObject boradGO = rootNode.transform.FindChild("sign/day/Day" + i).gameObject;

            UILabel content = mask.transform.FindChild("Label").GetComponent<UILabel>();
            GameObject frame = mask.transform.FindChild("frame_" + i).gameObject;
            GameObject other = mask.transform.FindChild("Mask").gameObject;
            frame.SetActive(true);
            other.SetActive(false);
            maskLight.SetActive(false);
            content.text = Util.ConvertToFormatWithOut(rewards[i - 1].ToString());
            sign.transform.localScale = Vector3.one;
            
            // The current day's mask is lit, starts its scale pulse and is moved under
            // panelEffect. OnFinished later moves it back under its Day object and resets the
            // tweens before closing.
            if (i == times)
            {
                sign.GetComponent<TweenScale>().enabled = true;      
                other.SetActive(true);
                maskLight.SetActive(true);
                currentSign = mask;
                currentDay = boradGO;
                currentSign.transform.SetParent(panelEffect);
                frame.SetActive(true);
                currentSign.transform.GetComponent<TweenScale>().PlayForward();
            }

        }

        sign.SetActive(true);
        header.SetActive(true);
        floor.SetActive(true);

        int vip = PlayerInfoManager.Instance.PlayerInfo.VipLevel;
        mVip_icon.transform.GetComponent<UISprite>().spriteName = DataMgr.GetVipItem(vip).icon;
     
        baseCount = rewards[times - 1];
        totalLabel = rootNode.transform.FindChild("sign/reward/total/Label").GetComponent<UILabel>();
        // Example: a base reward of 1000 with a dailyBonus of 1.5 gives a target of 1500 and a
        // step of 50. The int cast drops any fractional part of the product.
        tweenTarget = (int)(baseCount * DataMgr.GetVipItem(vip).dailyBonus);
        // Below 30 the step is 1, so the count still passes the target and collect is enabled.
        tweenStep = System.Math.Max(1, tweenTarget / 30);
        totalLabel.text = "0";
        isClose = false;
        Util.AddClick(this.collectBtn, this.OnClickCollect, "collect");
        StartCoroutine(WaitForNumber(times, vip));
    }

    
    private void OnClickCollect(GameObject go, object param)
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/collectBtn");
        PlayCollect();
    }

    /// <summary>
    /// Does nothing until the count-up has finished. tweenCurValue equals tweenTarget here, because
    /// TweenValue clamps it. Clearing isCanPlay right after adding the gold stops a second click
    /// from collecting again while the close sequence runs.
    /// </summary>
    private void PlayCollect()
    {
        if (isCanPlay)
        {
            long curTime = Util.GetTimeStamp();
            signInfo.SetLastLoginTime(curTime);
            PlayerInfoManager.Instance.PlayerInfo.mSignInfo.Sign(true);
            PlayerInfoManager.Instance.PlayerInfo.AddGold(tweenCurValue);
            isCanPlay = false;
            OnFinished();
        }
        else
        {
            
            return;
        }
        
    }

    /// <summary>
    /// TweenValue sets isClose together with isCanPlay, so this branch runs after any collect that
    /// got past the isCanPlay check.
    /// </summary>
    private void OnFinished()
    {
        if (this.isClose)
        {

            currentSign.transform.SetParent(currentDay.transform);
            currentSign.transform.GetComponent<TweenScale>().ResetToBeginning();
            sign.transform.GetComponent<TweenScale>().ResetToBeginning();
            StartCoroutine(FinishedDaily());
        }
    }

    
    /// <summary>
    /// The count stops only once the value goes past the target, and then it is clamped to the
    /// target. With a target of 1500 and a step of 50, the thirtieth frame reaches exactly 1500.
    /// The thirty-first overshoots to 1550, is clamped back to 1500 and ends the count. A target of
    /// 0 ends on the first frame.
    /// </summary>
    private void TweenValue(int target, int step, ref int cur)
    {
        cur += step;
        if (cur > target)
        {
            cur = target;
            isTweenGold = false;
            isCanPlay = true;
            this.isClose = true;
            this.collectBtn.SetActive(true);
            this.collectGray.SetActive(false);
            MusicMgr.StopSoundEffect("pkg_sound_common/coins_roll_normal", true);
        }
    }

    private void Update()
    {
        if (isTweenGold)
        {
            TweenValue(tweenTarget, tweenStep, ref tweenCurValue);
            totalLabel.text = Util.ConvertToFormatWithOut(tweenCurValue.ToString());
        }
    }

    /// <summary>
    /// Paces the reveal with fixed waits, 2.4 seconds in all before the count-up starts. The
    /// rolling-coin sound started at the end is stopped by TweenValue when the count finishes.
    /// </summary>
    IEnumerator WaitForNumber(int signTimes, int vip)
    {
        maskFullScreen.SetActive(true);
        maskTween.ResetToBeginning();
        maskTween.PlayForward();
        yield return new WaitForSeconds(1);
        goldEffect1.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        MusicMgr.PlaySoundEffect("pkg_sound_common/dailybonus_firstnumber");
        baseBonusLabel.text = Util.ConvertToFormatWithOut(baseCount.ToString());
        yield return new WaitForSeconds(0.3f);
        goldEffect2.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        MusicMgr.PlaySoundEffect("pkg_sound_common/dailybonus_secondnumber");
        // The multiplier is shown as a percentage, so a dailyBonus of 1.5 appears as 150%.
        vipBonusLabel.text = (DataMgr.GetVipItem(vip).dailyBonus * 100).ToString()+"%";
        yield return new WaitForSeconds(0.5f);
        MusicMgr.PlaySoundEffect("pkg_sound_common/coins_roll_normal");
        isTweenGold = true;
    }

    /// <summary>
    /// The one-second wait lets the mask fade out before the node is closed. The mission update and
    /// the gold message follow the close.
    /// </summary>
    IEnumerator FinishedDaily()
    {
        sign.SetActive(false);
        header.SetActive(false);
        floor.SetActive(false);
        maskTween.PlayReverse();


        yield return new WaitForSeconds(1);
        UIManager.Instance.Close("UI_Sign", false);
        PlayerInfoManager.Instance.PlayerInfo._missionInfo.UpdateDailyMission(global::Data.DailyMissionType.GetDailyBonus, 1);
        facade.SendMessageCommand("gold", string.Empty);
    }



}
