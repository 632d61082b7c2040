/*
 * Plays a sequence of textures on this object's UITexture at a fixed interval, loading the frames
 * asynchronously from an asset bundle. _picName is split into a bundle name and a base asset name,
 * and frames named base plus 1 through base plus _picCount are loaded in order. With auto-play,
 * Start loads and then plays. Otherwise StartPlay needs LoadRes, run through InitResource, to have
 * finished first. Each play shows frame 0 at once and advances every _animTime seconds, then after
 * the last frame either loops or stops and calls the Lua callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using LuaInterface;

/// <summary>
/// 序列帧动画
/// (1)时间相等
/// </summary>
public class FrameAnimationTexture : MonoBehaviour 
{
    /**播放动画间隔时间  */
    public float _animTime = 0.2f;
    /**是否自动播放  */
    public bool _isAutoPlay = true;
    /** 图片文件名  */
    public string _picName;
    /** 图片张数 */
    public int _picCount;
    /**是否循环播放  */
    public bool _isLoop = true;

    private UITexture _uiTexture;
    private List<Texture2D> _assetList = new List<Texture2D>();
    private int _curCount;
    System.Action _finishCallback;
    private LuaFunction mCallback;
    /// <summary>
    /// Cleared after a full load, so later LoadRes calls return at once; an early exit on a null
    /// request leaves it set.
    /// </summary>
    private bool once = true;

    void Start()
    {
        _uiTexture = gameObject.GetComponent<UITexture>();

        if (_isAutoPlay)
        {
            StartCoroutine(AutoPlay());
        }
    }

    IEnumerator AutoPlay()
    {
        yield return StartCoroutine(LoadRes());
        StartPlay();
    }

    public void InitResource()
    {
        StartCoroutine(LoadRes());
    }
    public void StartPlay(LuaFunction callBack)
    {
        mCallback = callBack;
        StartAnim();
    }

    public void StartPlay()
    {
        StartPlay(null);
    }
    IEnumerator LoadRes()
    {
        if (once)
        {
            string[] sArray = _picName.Split('/');
            string abName = sArray[0];
            string assetName = sArray[1];
            _assetList.Clear();
            int i = 1;
            while (i <= _picCount)
            {
                AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync(abName, assetName + i.ToString(), typeof(Texture2D));
                // A null request ends the load, keeping only the frames fetched so far.
                if (request == null) { yield break; }
                yield return StartCoroutine(request);
                Texture2D picTex = request.GetAsset<Texture2D>();
                _assetList.Add(picTex);
                i++;
                
            }
            once = false;
        }
    }

    void StartAnim()
    {
        _curCount = 0;
        UpdateFrame();
        // Frame 0 is shown by the call above, so the repeats begin one interval later.
        InvokeRepeating("UpdateFrame", _animTime, _animTime);
        
    }


	void UpdateFrame () 
	{ 
        _uiTexture.mainTexture = _assetList[_curCount];
        _curCount += 1;
        if(_curCount >= _assetList.Count)
        {
            if(_isLoop)
            {
                _curCount = 0;
            }else
            {
                CancelInvoke("UpdateFrame");
                if (mCallback != null)
                {
                    mCallback.Call();
                }

            }
        }
	}

    /// <summary>
    /// Stops frame advance without calling the Lua callback.
    /// </summary>
    public void CloseInvoke() {
        CancelInvoke("UpdateFrame");
    }

    IEnumerator WaitAFrame()
    {
        yield return new WaitForSeconds(_animTime);
        
    }
}
