/*
 * Shows a simple dialog whose text and OK callback are supplied by Init. The OK button runs the
 * callback and then closes the UI_Common_Dialog node, while the close button only closes it. Init
 * reads the dialog component through rootNode, so AfterShowUI must have stored the node first.
 */
using System;
using UnityEngine;
using LuaFramework.Manager;
using LuaFramework;

public class CommonDialogView : AppView, IUIView
{
    private LuaFramework.Manager.UIManager.UINode rootNode;
    private UICommonDialog mUI;
    private Action mOkDel;

    public void Init(string text, Action okDel)
    {
        mUI = rootNode.transform.GetComponent<UICommonDialog>();

        mUI.mLabelText.text = text;

        mOkDel = okDel;

        Util.AddClick(mUI.mBtnOk, OnOkClick);
        Util.AddClick(mUI.mBtnClose, OnCloseClick);
    }

    void OnOkClick(GameObject go, object param)
    {
        // A null callback is allowed, and the dialog still closes.
        if (mOkDel != null)
        {
            mOkDel();
        }

        UIManager.Instance.Close("UI_Common_Dialog");
    }

        void OnCloseClick(GameObject go, object param)
        {
            UIManager.Instance.Close("UI_Common_Dialog");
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
