/*
 * Shows a five-star rating dialog that scales in, lets the player pick a rating, and on submit
 * records it, pays a gold reward and closes. Init looks up the widgets and star lists before
 * ShowUI plays the opening tween. Opening and closing both run through one TweenScale. Its
 * onFinished callback does nothing after opening, but after a reverse play with mIsClose set it
 * closes the UI_Rateus node. A rating of four or five stars also opens the agree dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class RateUsView : AppView , IUIView
{
    /// <summary>
    /// Each star slot i has a gray object graystar{i} and a lit object star{i}, with indices 0 to
    /// 4.
    /// </summary>
    private int mStarsNumber = 5;
    /// <summary>
    /// Index of the last picked star, from 0 for one star up to 4 for five. It stays 0 until a star
    /// is picked.
    /// </summary>
    private int mIndex;
    private List<GameObject> mGrayStarsList = new List<GameObject>();
    private List<GameObject> mStarsList = new List<GameObject>();
    LuaFramework.Manager.UIManager.UINode rootNode;
    private GameObject mCloseBtn;
    private GameObject mSubmit;
    private GameObject mGraySubmit;
    private TweenScale mTweenScale;
    /// <summary>
    /// Set by either button. After that, the tween's finish closes the dialog instead of doing
    /// nothing.
    /// </summary>
    private bool mIsClose;
    private bool mIsChooseStar;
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
        mIsChooseStar = false;
        mTweenScale = rootNode.transform.FindChild("content").GetComponent<TweenScale>();
        mCloseBtn = rootNode.transform.FindChild("content/bottom/later").gameObject;
        mSubmit = rootNode.transform.FindChild("content/bottom/submit").gameObject; 
        mGraySubmit= rootNode.transform.FindChild("content/bottom/graysubmit").gameObject;
        // The gray submit stays shown until the first star pick hides it.
        mGraySubmit.SetActive(true);
        FindStars();
        HideStars();
        LuaFramework.Util.AddClick(mCloseBtn, this.OnClickEvent,"later");
        LuaFramework.Util.AddClick(mSubmit,this.OnClickEvent,"submit");

        ShowUI();
    }

    void ShowUI(){
        OnAlphaFinished();
    }

    void CloseUI(){
        mTweenScale.PlayReverse();
    }

    void FindStars()
    {
        mGrayStarsList.Clear();
        mStarsList.Clear();
        for (int i = 0; i < mStarsNumber; i++)
        {
            // The gray and lit objects of a slot report the same star name, so a click on either
            // one picks that slot.
            mGrayStarsList.Add(rootNode.transform.FindChild("content/middle/graystars/graystar" + i).gameObject);
            mStarsList.Add(rootNode.transform.FindChild("content/middle/stars/star" + i).gameObject);    
            LuaFramework.Util.AddClick(mGrayStarsList[i], this.OnStarClick,"star"+i);
            LuaFramework.Util.AddClick(mStarsList[i], this.OnStarClick,"star"+i);
        }
    }


    /// <summary>
    /// Opens or closes depending on mIsClose. When opening, it starts the content at nearly zero
    /// scale with z kept at 1 and plays the tween forward. When closing, it closes the UI_Rateus
    /// node.
    /// </summary>
    void OnAlphaFinished()
    {
        if (mIsClose)
        {
            LuaFramework.Manager.UIManager.Instance.Close("UI_Rateus",false);
            return;        
        }
        mTweenScale.transform.localScale = new Vector3(0.001f, 0.001f, 1.0f);
        mTweenScale.gameObject.SetActive(true);
        // The NGUI onFinished list fires at the end of each play of this tween, forward or
        // reverse.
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

    /// <summary>
    /// Picking star i lights stars 0 to i; for example, star2 lights three stars. A name not in the
    /// list keeps the previous pick.
    /// </summary>
    void OnStarClick(GameObject go,object param)
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        switch (param.ToString())
        {
            case "star0":
                mIndex = 0;
                break;
            case "star1":
                mIndex = 1;
                break;
            case "star2":
                mIndex = 2;
                break;
            case "star3":
                mIndex = 3;
                break;
            case "star4":
                mIndex = 4;
                break;
        }
        HideStars();
        ShowStars(mIndex);    
        mGraySubmit.SetActive(false);
    }

    void HideStars()
    {
        for (int i = 0; i < mStarsNumber; i++)
        {
            mStarsList[i].SetActive(false);     
        }
    }

    void ShowStars(int index)
    {
            // The loop runs index + 1 times, so index 4 lights all five stars.
            for (int i = 0; i < index + 1; i++)
            {
                mStarsList[i].SetActive(true);
            }
    }

    void OnClickEvent(GameObject go, object param)
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        switch (param.ToString())
        {
            case "later":
                mIsClose = true; 
                CloseUI();
                break;
            case "submit":
                // A submit while the closing tween runs grants nothing more.
                if (mIsClose)
                {
                    break;
                }
                PlayerInfoManager.Instance.PlayerInfo.mSliderInfo.Index = mIndex;
                // Index 3 or 4, meaning four or five stars, also opens the agree dialog; every
                // rating gets the reward below.
                if (PlayerInfoManager.Instance.PlayerInfo.mSliderInfo.Index >= 3)
                {
                    LuaFramework.Manager.UIManager.Instance.ShowUIOld("UI_Rateus_Agree",LuaFramework.Manager.UIDepthType.Default,false, null, false);
                }
                PlayerInfoManager.Instance.PlayerInfo.AddGold(PlayerInfoManager.Instance.PlayerInfo.mSliderInfo.mBaseInfo.rateReward);
                PlayerInfoManager.Instance.PlayerInfo.mSliderInfo.GetRate();
                // Notifies listeners that gold has changed and that the rating was done.
                facade.SendMessageCommand("gold", null);
                facade.SendMessageCommand("rateus", null);
                mIsClose = true;
                CloseUI();
                break;
        }
    }
}
