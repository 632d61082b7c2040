/*
 * Shows the follow-up dialog after a high rating. Both of its buttons close it with the same scale
 * tween the rating dialog uses, and one button first calls APIMgr.StoreEval. Opening and closing
 * share one TweenScale, whose onFinished callback closes the UI_Rateus_Agree node only after
 * DoRate has set mIsClose.
 */
using UnityEngine;

public class RateUs_AgreeView : AppView, IUIView
{
    LuaFramework.Manager.UIManager.UINode rootNode;
    private TweenScale mTweenScale;
    private GameObject mCloseBtn;
    private GameObject mRateNowBtn;
    private bool mIsClose;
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
    void Init(){  
        mIsClose = false;
        mTweenScale =rootNode.transform.FindChild("content").GetComponent<TweenScale>();
        mCloseBtn = rootNode.transform.FindChild("content/decline").gameObject;
        mRateNowBtn=rootNode.transform.FindChild("content/ratenow").gameObject;
        ShowUI();
        LuaFramework.Util.AddClick(mCloseBtn, this.OnClickEvent,"decline");
        LuaFramework.Util.AddClick(mRateNowBtn,this.OnClickEvent,"ratenow");
    }

    void ShowUI(){
        OnAlphaFinished();
    }

    void CloseUI(){
        mTweenScale.PlayReverse();
    }

    /// <summary>
    /// When mIsClose is false, the content starts near zero scale and grows in. When it is true,
    /// the node is closed.
    /// </summary>
    void OnAlphaFinished()
    {
        if (mIsClose)
        {
            LuaFramework.Manager.UIManager.Instance.Close("UI_Rateus_Agree",false);
            return;        
        }
        mTweenScale.transform.localScale = new Vector3(0.001f, 0.001f, 1.0f);
        mTweenScale.gameObject.SetActive(true);
        EventDelegate.Add(mTweenScale.onFinished, OnScalseFinished);
        mTweenScale.PlayForward();
    }

    void OnScalseFinished()
    {
        if (mIsClose)
        {
            OnAlphaFinished();
        }
    }

    void OnClickEvent(GameObject go,object param)
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        switch (param.ToString())
        {
            case "decline":
                DoRate();
                break;
            case "ratenow":
                // Both buttons close the dialog, but only this one calls StoreEval first.
                APIMgr.StoreEval();  
                DoRate();
                break;
        }
    }
    private void DoRate()
    {
        mIsClose = true;
        CloseUI();  
    }
}
