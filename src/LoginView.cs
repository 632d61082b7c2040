/*
 * Drives the login screen: once shown, it finds the guest and Facebook buttons, shows the Facebook
 * box bonus, and routes their clicks. The Facebook button only starts a login, and the screen
 * closes when a "user_login_msg" arrives. The guest button closes it at once and flags the player
 * as a guest. Both exits close "UILogin" and send the "ui_sign" command. Messages are registered
 * in AfterShowUI and removed in BeforeCloseUI, so the view hears them only while open.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaFramework;
using LuaFramework.Manager;

public class LoginView : AppView, IUIView
{
    private UIManager.UINode rootNode;
    private UILogin mUILogin;
    private GameObject guestBtn;
    private GameObject fbBtn;
    private GameObject clonsePanel;
    private bool isClose = false;
    private bool isCollect = false;
    public LoginView()
	{
	}

    public void BeforeShowUI(UIManager.UINode node)
    {
        
    }
    public void AfterShowUI(UIManager.UINode node)
    {
        RegisterMessage(this, MessageList);
        // rootNode must be set before Init, which reads its children.
        rootNode = node;
        Init();
    }
    public void BeforeCloseUI(UIManager.UINode node)
    {
        RemoveMessage(this, MessageList);
    }
    public void AfterCloseUI(UIManager.UINode node)
    {
        
    }

    public void Init()
    {
        mUILogin = rootNode.gameObject.GetComponent<UILogin>();
        clonsePanel = rootNode.transform.FindChild("loading_bg").gameObject;
        guestBtn = rootNode.transform.FindChild("content/guest_btn").gameObject;
        fbBtn = rootNode.transform.FindChild("content/facebook_btn").gameObject;
        // The reward label shows the Facebook box bonus, turned into text.
        mUILogin.OnUpdateReward(DataMgr.GetFacebookBox().bonus.ToString());
        isClose = false;
        Util.AddClick(fbBtn, OnClickCollect, "fbook");
        Util.AddClick(guestBtn, OnClickCollect, "guest");
    }

    private void OnClickCollect(GameObject go, object param)
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        // The string passed to AddClick picks the path, and any other value does nothing.
        switch (param.ToString())
        {
            case "fbook":
                APIMgr.FacebookLogin();
                break;
            case "guest":
                isClose = true;
                // This is the same close path as user_login_msg, plus marking the player as a
                // guest.
                UIManager.Instance.Close("UILogin", false);
                facade.SendMessageCommand("ui_sign", string.Empty);
                PlayerInfoManager.Instance.PlayerInfo.IsGuest = true;
                break;
        }
    }

    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        object body = message.Body;
        switch (name)
        {
            case "user_login_msg":
                isClose = true;
                UIManager.Instance.Close("UILogin", false);
                facade.SendMessageCommand("ui_sign", string.Empty);
                break;
        }
    }

    /// <summary>
    /// Each read builds a new list, so registration and removal each get a separate list with the
    /// same contents.
    /// </summary>
    private List<string> MessageList
    {
        get
        {
            var messages = new List<string>();
            messages.Add("user_login_msg");
            return messages;
        }
    }
}
