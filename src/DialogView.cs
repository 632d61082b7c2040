/*
 * Drives a generic dialog. AfterShowUI caches the UIDialog component. Init stores the callbacks
 * allowed by the DialogType, then has the component show the text and coin value with OnClickEvent
 * as its click handler. If Init runs before AfterShowUI, the callbacks are stored but nothing is
 * shown. Every button closes the dialog after running its callback, if there is one.
 */
using System;
using UnityEngine;
using LuaFramework.Manager;
using LuaFramework;

public class DialogView : AppView, IUIView
{
    UIDialog mUIDialog;
    Action mOkFunc;
    Action mCancalFunc;

    #region IUIView
    public void BeforeShowUI(LuaFramework.Manager.UIManager.UINode node)
    {
    }

    public void AfterShowUI(LuaFramework.Manager.UIManager.UINode node)
    {
        mUIDialog = node.gameObject.GetComponent<UIDialog>();
    }

    public void BeforeCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {
    }

    public void AfterCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {
    }
    #endregion

    #region public method
    public void Init(string desc, string coin, UIDialog.DialogType dialogType, Action funcOk, Action funcCancel = null)
    {
        // Cancal_OK keeps both callbacks, OK keeps only funcOk, and any other type clears both, so
        // its buttons only close the dialog.
        if (dialogType == UIDialog.DialogType.Cancal_OK)
        {
            mOkFunc = funcOk;
            mCancalFunc = funcCancel;
        }
        else if (dialogType == UIDialog.DialogType.OK)
        {
            mOkFunc = funcOk;
            mCancalFunc = null;
        }
        else
        {
            mOkFunc = null;
            mCancalFunc = null;
        }
        if (mUIDialog != null)
        {
            mUIDialog.Show(desc, coin, dialogType, OnClickEvent);
        }
    }
    #endregion

    #region private method
    void OnClickEvent(GameObject go, object param)
    {
        // param names the button: close, true, cancal or collect. The true and collect buttons
        // both run the OK callback.
        switch (param.ToString())
        {
            //关闭
            case "close":
                mUIDialog.CloseUI();
                break;
            //确定
            case "true":
                if (mOkFunc != null)
                {
                    mOkFunc();
                }
                mUIDialog.CloseUI();
                break;
            //取消
            case "cancal":
                if (mCancalFunc != null)
                {
                    mCancalFunc();
                }
                mUIDialog.CloseUI();
                break;
            //领取按钮
            case "collect":
                if (mOkFunc != null)
                {
                    mOkFunc();
                }
                mUIDialog.CloseUI();
                break;
        }
    }
    #endregion
}
