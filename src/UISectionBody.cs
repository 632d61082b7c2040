/*
 * Sets up the reel area of a section. Init reads the section's flags, finds fixed children by
 * path, and shows either the five-reel or the three-reel frame, plus the lamp poles and bonus
 * frame when the section asks for them. It also records that layout's corner transforms and
 * background texture for the camera and texture calls. Three-reel payline objects sit in a
 * dictionary keyed by payline id, and the update methods show only ids listed in the section's
 * paylines, hiding every line in five-reel mode.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

public class UISectionBody : MonoBehaviour
{
    #region 变量
    private GameObject mObjFive;
    private GameObject mObjThree;

    private UITexture mTexBg;
    private GameObject mSpriteFrame;

    private Transform mTransLeftTop;
    private Transform mTransRightBottom;

    private GameObject mLampPole;

    private bool mIsFive;
    private bool mIsLampPole;
    private bool mIsBonusWheel;
    private List<PayLine> mPaylines;

    Dictionary<int, GameObject> lines = new Dictionary<int, GameObject>();
    #endregion

    #region 方法
    public void Init(Section section)
    {
        // Only exactly 5 reels selects the five-reel layout; any other count uses the three-reel
        // one.
        mIsFive = section.wheelNum == 5;
        mIsLampPole = section.isLampPole;
        mIsBonusWheel = section.isBonusWheel;
        mPaylines = section.payLines;

        mObjThree = transform.FindChild("Three").gameObject;
        mObjFive = transform.FindChild("framefive").gameObject;
        mSpriteFrame = transform.FindChild("frameBg").gameObject;
        mLampPole = transform.FindChild("lampPole").gameObject;
        // Clearing first lets Init run again, since Dictionary.Add throws on a key that is already
        // present.
        lines.Clear();
        GameObject line1 = transform.FindChild("Three/payline/line1").gameObject;
        GameObject line2 = transform.FindChild("Three/payline/line2").gameObject;
        GameObject line3 = transform.FindChild("Three/payline/line3").gameObject;
        GameObject line4 = transform.FindChild("Three/payline/line4").gameObject;
        GameObject line5 = transform.FindChild("Three/payline/line5").gameObject;
        // Ids do not follow the child names: 1 is line3, 2 is line1, 3 is line2, 4 is line5, and 5
        // is line4.
        lines.Add(1, line3);
        lines.Add(2, line1);
        lines.Add(3, line2);
        lines.Add(4, line5);
        lines.Add(5, line4);
        if (mIsLampPole)
        {
            mLampPole.SetActive(true);
            mLampPole.transform.FindChild("frameLeft").GetComponent<UISprite>().spriteName = section.frameLeft;
            mLampPole.transform.FindChild("frameRight").GetComponent<UISprite>().spriteName = section.frameLeft;
        
        }
        else
        {
            mLampPole.SetActive(false);
        }
        if (mIsFive)
        {
            mObjFive.SetActive(true);
            mObjThree.SetActive(false);

            mTransLeftTop = mObjFive.transform.FindChild("LeftTop").transform;
            mTransRightBottom = mObjFive.transform.FindChild("RightBottom").transform;

            // The five-reel background texture is searched for among the children, while the
            // three-reel one sits on the Three object itself.
            mTexBg = mObjFive.GetComponentInChildren<UITexture>();
        }else
        {
            mObjFive.SetActive(false);
            mObjThree.SetActive(true);

            mTransLeftTop = mObjThree.transform.FindChild("LeftTop").transform;
            mTransRightBottom = mObjThree.transform.FindChild("RightBottom").transform;

            mTexBg = mObjThree.GetComponent<UITexture>();
        }

        mSpriteFrame.SetActive(mIsBonusWheel);

        // This starts with every configured line visible but its colour hidden.
        UpdatePaylineState(false);
    }

    /// <summary>
    /// The callback receives the corners of the active layout, and a null callback is ignored.
    /// </summary>
    public void SetCameraView(Action<Transform, Transform> func)
    {
        if (func != null)
        {
            func(mTransLeftTop, mTransRightBottom);
        }        
    }
    public void UpdateTextureBg(Texture2D texture)
    {
        mTexBg.mainTexture = texture;
    }
    /// <summary>
    /// This returns true on the first section payline whose id matches.
    /// </summary>
    bool isInLines(int id)
    {
        bool ret = false;
        foreach (var item in mPaylines)
        {
            if(item.id == id)
                {
                ret = true;
                break;
                }
        }
        return ret;
    }

    public void UpdatePaylineState(bool isShow)
    {
        foreach (var item in lines)
        {
            int index = item.Key;
            UpdateSinglePayline(index, isShow);
        }
    }

    /// <summary>
    /// An id that is not in the dictionary is ignored. The helper components are added once per
    /// line, whether the line is shown or not.
    /// </summary>
    public void UpdateSinglePayline(int id, bool isShow)
    {
        GameObject go = null;
        bool ret = lines.TryGetValue(id, out go);
        if (ret)
        {
            GameObject lineEquipThreeParent = go.transform.FindChild("lineColor").gameObject;
            if (lineEquipThreeParent.GetComponent<AdjustRander>() == null)
            {
                lineEquipThreeParent.AddComponent<AdjustRander>();
            }
            if (lineEquipThreeParent.GetComponent<ParticleScale>() == null)
            {
                lineEquipThreeParent.AddComponent<ParticleScale>();
            }
            // For example, with id 2 listed, a three-reel layout and isShow true, line1 becomes
            // active with its lineColor shown. In five-reel mode it would be hidden.
            if (isInLines(id) && !mIsFive)
            {
                go.SetActive(true);
                go.transform.FindChild("lineColor").gameObject.SetActive(isShow);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    #endregion
}
