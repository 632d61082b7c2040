/*
 * Shows the purchase-complete popup. AfterShowUI stores the node, which Init needs. Init binds the
 * OK button once, and on every call scales the popup up from zero and fills the coin and VIP point
 * labels. The OK button plays the same scale tween backward. OnTweenFinish uses the end scale to
 * tell closing from opening: below 0.2 it closes the popup, sends the gold message and passes the
 * vipUp flag to the close callback if one was set.
 */
using LuaFramework.Manager;
using UnityEngine;
using UINode = LuaFramework.Manager.UIManager.UINode;

public class StoreBuyFinishView : AppView, IUIView
{
    private UINode rootNode;
    private bool _inited = false;
    private bool mIsVipLevel = false;

    private System.Action<bool> closeCallBack;


    private UIStoreBuyFinish _ui;

    public StoreBuyFinishView()
    {
    }

    public void Init(long coin, long vipPoint, bool vipUp)
    {
        if (!_inited)
        {
            _ui = rootNode.gameObject.GetComponent<UIStoreBuyFinish>();

            LuaFramework.Util.AddClick(_ui._btnOk, this.OnBtnClick, 0);

            _inited = true;
        }

        mIsVipLevel = vipUp;

        _ui._tweenScale.transform.localScale = Vector3.zero;

        EventDelegate.Add(_ui._tweenScale.onFinished, OnTweenFinish);

        _ui._tweenScale.PlayForward();

        _ui._labelCoins.text = coin.ToString();
        // With a vipPoint of 20 the label reads "+20 vip points".
        _ui._labelVipPoint.text = "+" + vipPoint.ToString() + " vip points";
    }

    

    private void OnBtnClick(GameObject go, object param)
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/collectBtn");
        EventDelegate.Add(_ui._tweenScale.onFinished, OnTweenFinish);
        _ui._tweenScale.PlayReverse();
    }

    public void SetCloseCallBack(System.Action<bool> func)
    {
        closeCallBack = func;
    }

    private void OnTweenFinish()
    {
        if (_ui._tweenScale.transform.localScale.x < 0.2f)
        {
            _ui._tweenScale.transform.localScale = Vector3.zero;

            UIManager.Instance.Close("UI_Coinsshop_Complete", false);

            
            facade.SendMessageCommand("gold", string.Empty);

            if (null != closeCallBack)
            {
                closeCallBack(mIsVipLevel);
            }
        }
    }

    public void BeforeShowUI(UINode node)
    {
        
    }

    public void AfterShowUI(UINode node)
    {
        this.rootNode = node;
    }

    public void BeforeCloseUI(UINode node)
    {
        
    }

    public void AfterCloseUI(UINode node)
    {
        
    }
}
