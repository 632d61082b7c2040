/*
 * Shows a dialog in one of three layouts chosen by DialogType and scales it in. All four buttons
 * are wired to the caller's handler, each with its own string tag. CloseUI marks the dialog
 * closable and plays the tween in reverse. When that finishes, OnScalseFinished returns to
 * OnAlphaFinished, which closes "UI_Dialog".
 */
using System;
using UnityEngine;
using LuaFramework;

public class UIDialog : MonoBehaviour
{
    public GameObject mObjTureBtn;
    public GameObject mObjCloseBtn;
    public GameObject mObjCancalBtn;
    public GameObject mObjCollectBtn;
    public GameObject mObjIcon;
	public UILabel mLabCoin;
	public UILabel mLabDescript;
	public TweenScale mTweenScale;

    private DialogType mDialogType;
    private bool mIsCanClose;

    public void Show(string desc, string coin,DialogType dialogType, Action<GameObject, object> OnClickEvent)
    {
        mLabDescript.text = desc;
		mLabCoin.text = Util.ConvertToFormatWithOut(coin.ToString());
        mDialogType = dialogType;
		mTweenScale.transform.localScale = new Vector3(0.01f, 0.01f, 1);
		mTweenScale.gameObject.SetActive(true);
		// NONE, and CLOSE which shares its value, shows the icon, coin and close button. OK shows
		// the collect button with the coin. Cancal_OK shows only the true and cancel buttons.
		if (dialogType == DialogType.NONE)
        {//常规模式
            mObjCollectBtn.SetActive(false);
            mObjTureBtn.SetActive(false);
            mObjCancalBtn.SetActive(false);
            mObjIcon.SetActive(true);
            mLabCoin.gameObject.SetActive(true);
            mObjCloseBtn.SetActive(true);
        }
        else if (dialogType == DialogType.OK)
        {
            mObjCollectBtn.SetActive(true);
            mObjIcon.SetActive(true);
            mLabCoin.gameObject.SetActive(true);
            mObjTureBtn.SetActive(false);
            mObjCancalBtn.SetActive(false);
            mObjCloseBtn.SetActive(false);
          
        }
        else
        {
            mObjCollectBtn.SetActive(false);
            mObjTureBtn.SetActive(true);
            mObjCancalBtn.SetActive(true);
            mObjIcon.SetActive(false);
            mLabCoin.gameObject.SetActive(false);
            mObjCloseBtn.SetActive(false);
        }
        // Hidden buttons are wired too; the handler tells clicks apart by "close", "true",
        // "cancal" and "collect".
        Util.AddClick(mObjCloseBtn, OnClickEvent, "close");
        Util.AddClick(mObjTureBtn, OnClickEvent, "true");
        Util.AddClick(mObjCancalBtn, OnClickEvent, "cancal");
        Util.AddClick(mObjCollectBtn, OnClickEvent, "collect");
        ShowUI();
        
    }

    public void ShowUI()
    {
        // With the flag false, OnAlphaFinished takes the grow-in path.
        mIsCanClose = false;
        OnAlphaFinished();
    }

    public void CloseUI()
    {
        mIsCanClose = true;
        mTweenScale.PlayReverse();
    }

    private void OnAlphaFinished()
    {
        if (mIsCanClose)
        {
            LuaFramework.Manager.UIManager.Instance.Close("UI_Dialog", false);
        }
        else
        {
			mTweenScale.gameObject.SetActive(true);
			mTweenScale.transform.localScale = new Vector3(0.01f, 0.01f, 1);
			mTweenScale.PlayForward();
			// onFinished fires after both forward and reverse plays; OnScalseFinished ignores the
			// forward finish because mIsCanClose is still false.
			EventDelegate.Add(mTweenScale.onFinished, OnScalseFinished);
        }
    }
    private void OnScalseFinished()
    {
        if (mIsCanClose)
        {
            
            OnAlphaFinished();
        }
    }
    public enum DialogType
    {
        NONE,
        OK,
        Cancal_OK,
        /// <summary>
        /// CLOSE has the same value as NONE, so the two compare equal.
        /// </summary>
        CLOSE = NONE
    }
}
