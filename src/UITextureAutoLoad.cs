/*
 * Loads a texture onto the UITexture on the same object from _texturePath, either in Start when
 * _autoLoad is set or whenever StartLoad is called. mIsLoadFinish, inherited from AutoLoadBase, is
 * false while a load runs and true once the texture is assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class UITextureAutoLoad : AutoLoadBase
{
    public string _texturePath;
    public bool _autoLoad = true;

    // Use this for initialization
    void Start()
    {
        if (_autoLoad)
        {
            Load();
        }
    }

    /// <summary>
    /// 设置路径开始加载
    /// </summary>
    public void StartLoad(string path)
    {
        _texturePath = path;
        Load();
    }

    public void StartLoad()
    {
        Load();
    }

    void Load()
    {
        // Each call starts its own coroutine, and overlapping loads each assign the texture when
        // they finish, so the last one to finish wins.
        StartCoroutine(LoadTexture(_texturePath));
    }

    IEnumerator LoadTexture(string path)
    {
        mIsLoadFinish = false;
        // A path whose first segment starts with "pkg" is read as bundle/asset, and anything after
        // the second segment is ignored; other paths go to Resources.Load unchanged.
        string[] strTemp = path.Split(new char[] { '/' });
        UITexture script = gameObject.GetComponent<UITexture>();
        if (strTemp[0].StartsWith("pkg"))
        {
            var request = AssetBundles.AssetBundleManager.Instance.LoadAssetAsync(strTemp[0], strTemp[1], typeof(Texture2D));
            // Without a request the coroutine ends with mIsLoadFinish still false.
            if (request == null)
                yield break;
            yield return StartCoroutine(request);
            script.mainTexture = request.GetAsset<Texture2D>();
        }
        else
        {
            script.mainTexture = Resources.Load<Texture2D>(path);
        }
        mIsLoadFinish = true;
    }

}
