/*
 * Creates UI panels and textures for the game's interface. Panels are instantiated from Resources
 * prefabs under a parent found by the "GuiCamera" tag, and textures load asynchronously from the
 * "pkg_image_ui" bundle through a coroutine, with each result handed to a callback.
 */
using System;
using System.Collections;
using AssetBundles;
using LuaFramework;
using LuaInterface;
using UnityEngine;

namespace LuaFramework.Manager
{
    public class PanelManager : AppView
    {
        private Transform parent;

        public PanelManager()
        {

        }

        Transform Parent
        {
            get
            {
                // Until a tagged object exists the lookup repeats on every access and returns
                // null, so panels are created at the scene root.
                if (parent == null)
                {
                    GameObject fgui = GameObject.FindWithTag("GuiCamera");
                    if (fgui != null)
                    {
                        this.parent = fgui.transform;
                    }
                }
                return parent;
            }
        }

        /// <summary>
        /// C#创建面板类，参数一中name传Prefab路径
        /// </summary>
        /// <param name="name"></param>
        /// <param name="func"></param>
        public void CSCreatePanel(string name, Action<GameObject> func)
        {
            GameObject prefab = Resources.Load(name, typeof(GameObject)) as GameObject;
            GameObject clone = UnityEngine.Object.Instantiate(prefab);
            clone.name = name;
            // The clone is named by its prefab path and put on the "UI" layer.
            clone.layer = LayerMask.NameToLayer("UI");
            clone.transform.parent = this.Parent;
            // Scale and position are reset after parenting because assigning transform.parent
            // keeps the world transform.
            clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = Vector3.zero;

            if (func != null)
                func(clone);
        }

        public void CreateUITexture(string uiAsset, Action<Texture2D> func)
        {
            StartCoroutine(CreateTextureContinue(uiAsset, func));
        }

        IEnumerator CreateTextureContinue(string uiAsset, Action<Texture2D> func)
        {
            var request = AssetBundleManager.Instance.LoadAssetAsync("pkg_image_ui", uiAsset, typeof(Texture2D));
            // With no request the coroutine ends and func is never invoked.
            if (request == null) yield break;
            yield return StartCoroutine(request);
            if (func != null)
            {
                func(request.GetAsset<Texture2D>());
            }
        }
    }
}
