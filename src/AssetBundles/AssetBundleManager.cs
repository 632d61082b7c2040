/*
 * Loads asset bundles from files under Util.DataPath and caches each one by name, so later loads
 * reuse it until UnloadAssetBundle releases it. Every public load goes through GetBundle; a bundle
 * whose file fails to load is not cached, so the next call tries the file again. Synchronous loads
 * return the asset or null, while LoadAssetAsync wraps Unity's request in an operation that a
 * coroutine can yield. Instance is set in Awake, so callers need the component to have woken
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaFramework;
using LuaInterface;
using UnityEngine;

namespace AssetBundles
{
    public static class Utility
    {
        /// <summary>
        /// The folder name of the running platform's bundles on the resource server.
        /// </summary>
        public static string GetPlatformName()
        {
            // Android and iPhone get fixed folder names; any other platform uses its enum name,
            // such as "WindowsPlayer".
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                default:
                    return Application.platform.ToString();
            }
        }
    }

    /// <summary>
    /// A load started by AssetBundleManager.LoadAssetAsync; a coroutine that yields it waits until
    /// the asset is there.
    /// </summary>
    public class AssetBundleLoadAssetOperation : IEnumerator
    {
        private readonly AssetBundleRequest mRequest;

        public AssetBundleLoadAssetOperation(AssetBundleRequest request)
        {
            mRequest = request;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            // True while the request is still loading, so a coroutine yielding this operation
            // resumes only after isDone.
            return !mRequest.isDone;
        }

        public void Reset()
        {
        }

        public T GetAsset<T>() where T : UnityEngine.Object
        {
            // Null when the asset was not found or is not a T.
            return mRequest.asset as T;
        }
    }

    /// <summary>
    /// Loads the bundles from Util.DataPath on first use and keeps them until they are unloaded.
    /// </summary>
    public class AssetBundleManager : MonoBehaviour
    {
        public static AssetBundleManager Instance = null;

        private readonly Dictionary<string, AssetBundle> mLoaded = new Dictionary<string, AssetBundle>();

        void Awake()
        {
            Instance = this;
        }

        AssetBundle GetBundle(string abName)
        {
            AssetBundle bundle;
            if (!mLoaded.TryGetValue(abName, out bundle))
            {
                bundle = AssetBundle.LoadFromFile(Util.DataPath + abName);
                // A null bundle is left out of the cache, so ContainAB stays false for it.
                if (bundle != null)
                {
                    mLoaded.Add(abName, bundle);
                }
            }
            return bundle;
        }

        public T LoadAssetSync<T>(string abName, string assetName, Type type) where T : UnityEngine.Object
        {
            AssetBundle bundle = GetBundle(abName);
            return bundle != null ? bundle.LoadAsset(assetName, type) as T : null;
        }

        /// <summary>
        /// path is "bundle/asset".
        /// </summary>
        public T LoadAssetSync<T>(string path, Type type) where T : UnityEngine.Object
        {
            // Splits at the last slash: "ui/panels/shop" gives bundle "ui/panels" and asset
            // "shop". A path with no slash makes Substring throw.
            int slash = path.LastIndexOf('/');
            return LoadAssetSync<T>(path.Substring(0, slash), path.Substring(slash + 1), type);
        }

        /// <summary>
        /// Null when the bundle cannot be loaded.
        /// </summary>
        public AssetBundleLoadAssetOperation LoadAssetAsync(string abName, string assetName, Type type)
        {
            AssetBundle bundle = GetBundle(abName);
            if (bundle == null)
            {
                return null;
            }
            return new AssetBundleLoadAssetOperation(bundle.LoadAssetAsync(assetName, type));
        }

        /// <summary>
        /// Loads the bundle; ContainAB tells when it is there.
        /// </summary>
        public void LoadAB(string abName)
        {
            // The load is synchronous, so ContainAB is already true on return unless the file
            // failed to load.
            GetBundle(abName);
        }

        public bool ContainAB(string abName)
        {
            return mLoaded.ContainsKey(abName);
        }

        public void LuaLoadAB(List<string> abNames, LuaFunction finishDel)
        {
            foreach (string abName in abNames)
            {
                GetBundle(abName);
            }
            // The function runs once after all the names have been tried, even if some bundles
            // failed to load.
            if (finishDel != null)
            {
                finishDel.Call();
            }
        }

        public void UnloadAssetBundle(string abName)
        {
            AssetBundle bundle;
            if (mLoaded.TryGetValue(abName, out bundle))
            {
                // Unload(false) keeps assets already taken from the bundle alive; dropping the
                // entry makes the next GetBundle read the file again.
                bundle.Unload(false);
                mLoaded.Remove(abName);
            }
        }
    }
}
