/*
 * Opens a feedback panel with a scale-in tween and closes it when the mask is clicked. AfterShowUI
 * stores the node and calls Init, which finds the Mask and Bg children, scales Bg up and wires the
 * mask click. A click sets isClose and plays the tween in reverse. OnFinished closes UI_Feedback
 * only when isClose is set, so the finish of the opening play is ignored.
 */
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;

public class FeedBackView : AppView, IUIView
{

    LuaFramework.Manager.UIManager.UINode rootNode;

    GameObject closeBtn;

    GameObject sendBtn;

    TweenScale tweenScale;

    /// <summary>
    /// Separates the closing play from the opening one, since both end in OnFinished.
    /// </summary>
    bool isClose;

    public void BeforeShowUI(LuaFramework.Manager.UIManager.UINode node)
    {
        Debug.Log("HelpView..BeforeShowUI");
    }

    public void AfterShowUI(LuaFramework.Manager.UIManager.UINode node)
    {
        Debug.Log("HelpView..AfterShowUI");
        rootNode = node;

        Init();
    }

    public void BeforeCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {
        Debug.Log("HelpView..BeforeCloseUI");
    }

    public void AfterCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {
        Debug.Log("HelpView..AfterCloseUI");
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    public void Init()
    {
        closeBtn = rootNode.transform.FindChild("Mask").gameObject;
      
        tweenScale = rootNode.transform.FindChild("Bg").GetComponent<TweenScale>();

        isClose = false;
        tweenScale.transform.localScale = Vector3.zero;
    
        EventDelegate.Add(tweenScale.onFinished, OnFinished);
        tweenScale.PlayForward();

        Util.AddClick(closeBtn, OnClickEvent, "close");
    }

    void OnFinished()
    {
        if (isClose)
        {
            tweenScale.transform.localScale = Vector3.zero;
            UIManager.Instance.Close("UI_Feedback");
        }
    }

    void OnClickEvent(GameObject go, object param)
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");

        switch (param.ToString())
        {
            //关闭
            case "close":

                isClose = true;
                EventDelegate.Add(tweenScale.onFinished, OnFinished);
                tweenScale.PlayReverse();
                break;
            
        }
    }
}
