using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Steps an NGUI sprite through frame names at a fixed interval.
/// </summary>
public class FrameAnimationSprite : MonoBehaviour 
{
    /**播放动画间隔时间  */
    public float _animTime = 0.2f;
    /**是否自动播放  */
    public bool _isAutoPlay = true;
    /** 图片文件名  */
    public string _picName;
    /** 图片张数  */
    public int _picCount;
    /**是否循环播放  */
    public bool _isLoop = true;

    private UISprite _uiSprite;
    private List<string> _assetList = new List<string>();
    private int _curCount;
    System.Action _finishCallback;

    void Start()
    {
        _uiSprite = gameObject.GetComponent<UISprite>();

        if(_isAutoPlay)
        {
         	StartPlay(null);   
        }
    }

    public void StartPlay(System.Action del)
    {
        _finishCallback = del;
        _assetList.Clear();
        // Frame names are numbered from 1. For example, "coin" with 3 frames gives coin1, coin2,
        // coin3.
        int i = 1;
        while(i <= _picCount)
        {
            string picName = _picName + i.ToString();
            _assetList.Add(picName);
            i++;
        }

        StartAnim();
    }
    void StartAnim()
    {
        _curCount = 0;
        UpdateFrame();
        // The first frame shows immediately, and each later frame follows after _animTime seconds.
        // A running play is cancelled first, so a restart does not add a second repeat.
        CancelInvoke("UpdateFrame");
        InvokeRepeating("UpdateFrame", _animTime, _animTime);
    }
    void UpdateFrame()
    {
        _uiSprite.spriteName = _assetList[_curCount];
        _curCount += 1;
        if(_curCount >= _assetList.Count)
        {
            // When not looping, the last frame stays on screen and the callback fires once.
            if(_isLoop)
            {
                _curCount = 0;
            }else
            {
                CancelInvoke("UpdateFrame");
                if(_finishCallback != null)
                    _finishCallback();
            }
        }
    }
}
