/*
 * Shows a help panel that scales up over 0.3 seconds and scales back down when either the close
 * button or the background is clicked. AfterShowUI stores the node and calls Init, which finds the
 * Texture/Close, Bg and Texture children and plays the Texture scale tween forward. Clicks set
 * isClose and reverse the tween. OnFinished closes UI_Help only when isClose is set, so the finish
 * of the opening play is ignored.
 */
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;

public class HelpView : AppView, IUIView
{

    LuaFramework.Manager.UIManager.UINode rootNode;
    GameObject closeBtn;
    GameObject clonsePanel;

    TweenScale tweenScale;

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
        closeBtn = rootNode.transform.FindChild("Texture/Close").gameObject;
        clonsePanel = rootNode.transform.FindChild("Bg").gameObject;
        tweenScale = rootNode.transform.FindChild("Texture").GetComponent<TweenScale>();

        isClose = false;
        tweenScale.transform.localScale = Vector3.zero;
        tweenScale.duration = 0.3f;
        EventDelegate.Add(tweenScale.onFinished, OnFinished);
        tweenScale.PlayForward();

        // Both targets pass the same close param, and OnClickEvent does not read it.
        Util.AddClick(clonsePanel, OnClickEvent, "close");
        Util.AddClick(closeBtn, OnClickEvent, "close");
    }

    void OnClickEvent(GameObject go, object param)
    {

        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        isClose = true;
        EventDelegate.Add(tweenScale.onFinished, OnFinished);
        tweenScale.PlayReverse();

    }

    void OnFinished()
    {

        if (isClose)
        {
            tweenScale.transform.localScale = Vector3.zero;
            LuaFramework.Manager.UIManager.Instance.Close("UI_Help");
        }

    }

}
