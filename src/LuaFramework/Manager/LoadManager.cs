using System;
using System.Collections;
using UnityEngine;

namespace LuaFramework.Manager
{
    /// <summary>
    /// Loads text from a URL or a local path in a coroutine and hands it to a callback.
    /// </summary>
    public class LoadManager : AppView
    {
        public enum LoadType
        {
            JSON,
        }

        public class LoadParam
        {
            public string jsonData;
        }

        public class LoadRequest
        {
            public string url;
            public string error;
        }

        /// <summary>
        /// Loads url; errorDel gets the request when it fails or takes longer than timeout seconds.
        /// </summary>
        public void Load(string url, Action<LoadParam> okDel, object userData, LoadType loadType, int timeout, Action<LoadRequest> errorDel)
        {
            StartCoroutine(LoadUrl(url, okDel, timeout, errorDel));
        }

        /// <summary>
        /// Loads a plain path or a file URL.
        /// </summary>
        public void LocalLoad(string path, Action<LoadParam> okDel)
        {
            StartCoroutine(LoadUrl(path, okDel, 0, null));
        }

        IEnumerator LoadUrl(string url, Action<LoadParam> okDel, int timeout, Action<LoadRequest> errorDel)
        {
            WWW www = new WWW(url);
            float endTime = Time.realtimeSinceStartup + timeout;
            while (!www.isDone && (timeout <= 0 || Time.realtimeSinceStartup < endTime))
            {
                yield return null;
            }
            if (!www.isDone || !string.IsNullOrEmpty(www.error))
            {
                LoadRequest request = new LoadRequest();
                request.url = url;
                request.error = www.isDone ? www.error : "timeout";
                Debug.LogWarning("Load failed: " + url + " " + request.error);
                if (errorDel != null)
                {
                    errorDel(request);
                }
                yield break;
            }
            LoadParam param = new LoadParam();
            param.jsonData = www.text;
            okDel(param);
        }
    }
}
