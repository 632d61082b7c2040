/*
 * Loads a prefab named by mPath from an asset bundle and instantiates it as a child of this object
 * with zero local position and rotation and unit scale. Loading runs as a coroutine from Start or
 * StartLoad. Once mIsLoadFinish is set, later loads return at once, and a null request also sets
 * it. SetRenderQueue may come before or after the load, because ChangeRenderQueue does nothing
 * until both the panel and the instance exist, and the load calls it again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using LuaFramework.Manager;

public class GameObjAutoLoad : AutoLoadBase
{
    public string mPath;

    private GameObject mObj;
    private UIPanel mPanelTop;
    private int mCurRenderQueue;

    void Start()
    {
        Load();
    }

    public void StartLoad()
    {
        Load();
    }

    public void StartLoad(string path)
    {
        mPath = path;
        Load();
    }

    public void SetRenderQueue(UIPanel panelTop)
    {
        mPanelTop = panelTop;
        ChangeRenderQueue();
    }

    void Load()
    {
        StartCoroutine(LoadPrefab(mPath));
    }

    IEnumerator LoadPrefab(string path)
    {
        if (mIsLoadFinish)
        {
            yield break;
        }


        mIsLoadFinish = false;
        // The path must have the form bundle/asset; only its first two parts are used.
        string[] sArray = path.Split('/');
        string abName = sArray[0];
        string assetName = sArray[1];


        AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync(abName, assetName, typeof(GameObject));
        if (request == null)
        {
            mIsLoadFinish = true;
            yield break;
        }

        yield return StartCoroutine(request);
        mObj = Instantiate(request.GetAsset<GameObject>()) as GameObject;
        mObj.transform.parent = this.transform;
        mObj.transform.localPosition = Vector3.zero;
        mObj.transform.localEulerAngles = Vector3.zero;
        mObj.transform.localScale = Vector3.one;
        ChangeRenderQueue();
        mIsLoadFinish = true;
    }

    public void ChangeRenderQueue()
    {
        if (mPanelTop == null || mObj == null)
        {
            return;
        }

        UIManager.Instance.ChangeRenderQueueNow(gameObject, mPanelTop);
        mCurRenderQueue = mPanelTop.startingRenderQueue - 2;
    }

}
