/*
 * Plays the free-spin intro: the free and spin letters slide in, and the count label, showing
 * RecordMgr.NextNewFreespinTimes, scales up. The count label's scale tween drives the sequence
 * through OnFinished. Its first finish starts OnClose, which waits 1.5 seconds and reverses all
 * three tweens, and its next finish closes UI_Freespin. isClose records which of the two finishes
 * is being handled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaFramework;

public class FreeSpinView : AppView, IUIView
{

    LuaFramework.Manager.UIManager.UINode rootNode;
    UILabel freespinLabel;
    GameObject freeTween;
    GameObject spinTween;
    GameObject numberFree;
    bool isClose;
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

    
    public void Init()
    {
        //获取Child/Label
        freeTween = rootNode.transform.FindChild("Panel/freespin_letter_free").gameObject;
        spinTween = rootNode.transform.FindChild("Panel/freespin_letter_spin").gameObject;
        numberFree = rootNode.transform.FindChild("Panel/freespin_letter_su").gameObject;
        numberFree.transform.localScale = Vector3.zero;
        isClose = false;
        numberFree.transform.GetComponent<UILabel>().text = RecordMgr.NextNewFreespinTimes.ToString();
        
        freeTween.transform.GetComponent<TweenPosition>().PlayForward();
        spinTween.transform.GetComponent<TweenPosition>().PlayForward();
        numberFree.transform.GetComponent<TweenScale>().PlayForward();

        // Only the count tween reports back, so its timing alone decides when the view holds and
        // when it closes.
        EventDelegate.Add(numberFree.transform.GetComponent<TweenScale>().onFinished, OnFinished);

    }

    void OnFinished()
    {
        if (!isClose)
        {
            isClose = true;
            StartCoroutine(OnClose());
            // The free-spin sound plays at the start of the 1.5 second hold, not when the view
            // closes.
            MusicMgr.PlaySoundEffect("pkg_sound_scene/freespin");

        }
        else 
        {
            LuaFramework.Manager.UIManager.Instance.Close("UI_Freespin");
        }

    }


    IEnumerator OnClose()
    {
        yield return new WaitForSeconds(1.5f);

        freeTween.transform.GetComponent<TweenPosition>().PlayReverse();
        spinTween.transform.GetComponent<TweenPosition>().PlayReverse();
        numberFree.transform.GetComponent<TweenScale>().PlayReverse();
    }
}
