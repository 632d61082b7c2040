/*
 * Shows the level-up reward popup. Init reads the player's level, looks up that level's gold and
 * VIP point reward through DataMgr and fills the labels, then scales in the LevelBg panel and
 * fades in Bg. OnFinished follows the scale tween: the opening finish sends gold_plug_anim, and
 * the reverse finish after a click closes UI_Level and sends level_up. While the popup is shown,
 * level messages update the level label.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaFramework;

public class LevelUpView : AppView, IUIView
{

    LuaFramework.Manager.UIManager.UINode rootNode;

    GameObject closeBtn;

    TweenScale tweenScale;

    TweenAlpha tweenA;

    GameObject collectBtn;

    UILabel levelLabel;

    UILabel vipPointLabel;

    UILabel coinLabel;

    bool isClose;


    /// <summary>
    /// Builds a new list on each access; the same single name is registered in AfterShowUI and
    /// removed in BeforeCloseUI.
    /// </summary>
    List<string> MessageList
    {
        get
        {
            List<string> messageList = new List<string>();

            messageList.Add("level");
            return messageList;

        }
    }

    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        object body = message.Body;

        switch (name)
        {
            case "level":
                // Registration happens before Init, and coinLabel is set only by Init, so this
                // check skips level messages that arrive before the labels exist. Only the level
                // text changes, not the rewards.
                if (coinLabel != null)
                {
                    int curLevel = PlayerInfoManager.Instance.PlayerInfo.Level;

                    levelLabel.text = curLevel.ToString();
                }
                break;
               
        }
    }


    public void BeforeShowUI(LuaFramework.Manager.UIManager.UINode node)
    {
        Debug.Log("BigWinView..BeforeShowUI");
    }

    public void AfterShowUI(LuaFramework.Manager.UIManager.UINode node)
    {
        Debug.Log("BigWinView..AfterShowUI");


        RegisterMessage(this, MessageList);

        rootNode = node;

        Init();
    }

    public void BeforeCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {
        RemoveMessage(this, MessageList);
        Debug.Log("BigWinView..BeforeCloseUI");
    }

    public void AfterCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {
        Debug.Log("BigWinView..AfterCloseUI");
    }


    /// <summary>
    /// 初始化界面
    /// </summary>
    public void Init()
    {
        closeBtn = rootNode.transform.FindChild("Bg").gameObject;

        tweenA = closeBtn.GetComponent<TweenAlpha>();

        tweenScale = rootNode.transform.FindChild("LevelBg").GetComponent<TweenScale>();

        coinLabel = rootNode.transform.FindChild("LevelBg/Coin").GetComponent<UILabel>();
        levelLabel = rootNode.transform.FindChild("LevelBg/Level").GetComponent<UILabel>();

        int level = PlayerInfoManager.Instance.PlayerInfo.Level;

        levelLabel.text = level.ToString();

        Data.Level data = DataMgr.GetLevelByIdx(level);

        coinLabel.text = Util.ConvertToFormatWithOut(data.gold.ToString());

        vipPointLabel = rootNode.transform.FindChild("LevelBg/VipPoint").GetComponent<UILabel>();
        vipPointLabel.text = "+" + Util.ConvertToFormatWithOut(data.vipPoint.ToString());


        collectBtn = rootNode.transform.FindChild("LevelBg/Collect").gameObject;



        isClose = false;

        // These values are set in code and override any on the components: 0.5 seconds for the
        // scale and 0.8 for the fade, so the fade is still running when the scale finishes.
        tweenScale.from = Vector3.zero;
        tweenScale.to = Vector3.one;
        tweenScale.duration = 0.5f;
        EventDelegate.Add(tweenScale.onFinished, OnFinished);
        tweenScale.PlayForward();


        tweenA.from = 0f;
        tweenA.to = 1f;
        tweenA.duration = 0.8f;
        tweenA.PlayForward();

        Util.AddClick(collectBtn, OnClickEvent, "collect");


    }

    void OnFinished()
    {
        if (isClose)
        {
            LuaFramework.Manager.UIManager.Instance.Close("UI_Level");

            facade.SendMessageCommand("level_up", string.Empty);

        }
        else
        {
            facade.SendMessageCommand("gold_plug_anim", string.Empty);
        }

    }


    void OnClickEvent(GameObject go, object param)
    {

        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        // Only collect is wired in Init. Both close and collect set isClose and reverse the scale
        // and the fade, so the scale tween's finish closes the view.
        switch (param.ToString())
        {
            //关闭
            case "close":

                isClose = true;
                tweenA.PlayReverse();
                tweenScale.PlayReverse();

                break;

            case "collect":

                isClose = true;
                tweenA.PlayReverse();
                tweenScale.PlayReverse();

                break;


        }
    }
}
