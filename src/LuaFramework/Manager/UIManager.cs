/*
 * Keeps one UINode per window name and creates each window on its first show. It loads the prefab
 * asynchronously from the pkg_ui asset bundle, instantiates it under the object tagged GuiCamera
 * and adds a LuaBehaviour. ShowUI serves Lua callers: it uses the window name as the prefab name
 * and attaches no view. ShowUIOld needs an earlier RegisterUI call, loads the registered prefab,
 * adds the registered view component and runs its show hooks; Close runs the matching close hooks.
 * Later shows reuse the cached node, and closing only deactivates a window. Depths come from
 * GetUIPanelDepthMax, which also compacts the depths of open panels.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LuaInterface;

namespace LuaFramework.Manager
{
    public class UIManager : AppView
    {
        /// <summary>
        /// Set by the first instance to wake; a later instance leaves it unchanged.
        /// </summary>
        public static UIManager Instance = null;
        /// <summary>
        /// Window name → its node. It is created lazily by whichever method first needs it and is
        /// filled only when an asynchronous load completes, so a name is absent while its first
        /// load is still pending.
        /// </summary>
        private Dictionary<string, UINode> mUINodeDict;
        /// <summary>
        /// uiName → the view type and the prefab given to RegisterUI.
        /// </summary>
        private Dictionary<string, KeyValuePair<Type, string>> mRegisterDict = new Dictionary<string, KeyValuePair<Type, string>>();
        Transform mParent;
        private GameObject mGameManager;

        private GameObject GameManager
        {
            get
            {
                if (mGameManager == null)
                {
                    mGameManager = GameObject.Find("GameManager");
                }
                return mGameManager;
            }
        }
        /// <summary>
        /// Found by the GuiCamera tag and cached once found. While no such object exists, it is
        /// looked up again on each read and stays null, so new windows get no parent.
        /// </summary>
        private Transform Parent
        {
            get
            {
                if (mParent == null)
                {
                    GameObject go = GameObject.FindWithTag("GuiCamera");
                    if (go != null)
                    {
                        mParent = go.transform;
                    }
                }
                return mParent;
            }
        }
        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        // 关闭某一窗口
        public void CloseUI(string uiName)
        {
            // Closes without calling the view's BeforeCloseUI or AfterCloseUI; use Close when the
            // view must be notified. An unknown name is ignored.
            if (mUINodeDict == null)
            {
                mUINodeDict = new Dictionary<string, UINode>();
            }
            if (mUINodeDict.ContainsKey(uiName))
            {
                mUINodeDict[uiName].CloseUI();
            }
        }
        public void Close(string name, bool value = false)
        {
            if (mUINodeDict == null)
            {
                mUINodeDict = new Dictionary<string, UINode>();
            }
            if (mUINodeDict.ContainsKey(name))
            {
                UINode node = mUINodeDict[name];
                // The view's hooks run only around a real close, so its listeners are removed once.
                if (node.View != null && node.IsOpen)
                {
                    node.View.BeforeCloseUI(node);
                    node.CloseUI();
                    node.View.AfterCloseUI(node);
                    return;
                }
                // A closed node, or one without a view, goes through CloseUI, which leaves an
                // already closed node untouched.
                node.CloseUI();
            }
        }

        /// <summary>
        /// 注册窗口
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="uiName"></param>
        /// <param name="prefabName"></param>
        public void RegisterUI<T>(string uiName, string prefabName) where T : Component
        {
            // Registering the same name again overwrites the earlier type and prefab; nodes
            // already created keep the view they were given.
            mRegisterDict[uiName] = new KeyValuePair<Type, string>(typeof(T), prefabName);
        }

        public void ShowUI(string uiName, UIDepthType depthType, LuaFunction callback)
        {
            // Lua entry point: the window is never preloaded, and the callback gets the name and
            // the window's GameObject.
            ShowUINew(uiName, depthType, callback);
        }

        /// <summary>
        /// 显示窗口
        /// </summary>
        /// <param name="uiName"></param>
        /// <param name="depthType"></param>
        private void ShowUINew(string uiName, UIDepthType depthType, LuaFunction callback = null, bool isPreload = false)
        {
            int depth = 0;
            // Default asks GetUIPanelDepthMax for a depth above the open panels; any other value
            // is the enum's own number used as the depth.
            if (depthType == UIDepthType.Default)
            {
                depth = GetUIPanelDepthMax();
            }
            else
            {
                depth = (int)depthType;
            }
            if (mUINodeDict == null)
            {
                mUINodeDict = new Dictionary<string, UINode>();
            }
            // 判断是否是第一次加载窗口
            if (!mUINodeDict.ContainsKey(uiName))
            {
                //C#协程调用
                CreateUINode(uiName, depth, (UINode uiNode) =>
                {
                    // Runs after the asynchronous load. When the same name was shown again before
                    // this point, the first load's node is kept and this copy is destroyed.
                    if (uiNode != null)
                    {
                        if (mUINodeDict.ContainsKey(uiName))
                        {
                            Destroy(uiNode.gameObject);
                            uiNode = mUINodeDict[uiName];
                        }
                        else
                        {
                            mUINodeDict.Add(uiName, uiNode);
                        }
                        if (!isPreload)
                        {
                            // No view hooks run on this path; ShowUINew never attaches a view.
                            uiNode.ShowUI(depth);
                        }
                        if (callback != null)
                        {
                            callback.Call(uiName, uiNode.gameObject);
                        }
                    }
                    else
                    {
                        // A failed prefab load lands here. The callback is not called and nothing
                        // is cached, so a later show tries the load again.
                        Debug.LogError("创建新的UINode为空：" + uiName);
                    }
                });

            }
            else
            {
                UINode uiNode = mUINodeDict[uiName];
                if (!isPreload)
                {
                    // ShowUI acts only on a closed node, so showing an open window leaves its
                    // depth unchanged, while the callback still runs.
                    uiNode.ShowUI(depth);
                }
                if (callback != null)
                {
                    callback.Call(uiName, uiNode.gameObject);
                }
            }
        }

        /// <summary>
        /// Shows a registered window: the first time its prefab is loaded from pkg_ui and gets its
        /// view; each show runs the view's BeforeShowUI, shows the node at the depth, runs
        /// AfterShowUI, then the callback.
        /// </summary>
        public void ShowUIOld(string uiName, UIDepthType depthType, bool isAnimation = false, Action<UINode> callback = null, bool isPreload = false)
        {
            KeyValuePair<Type, string> register;
            if (!mRegisterDict.TryGetValue(uiName, out register))
            {
                Debug.LogError("窗口没有注册：" + uiName);
                return;
            }
            // Depth is worked out before the load, so a window that loads slowly is placed
            // according to the panels open when it was requested.
            int depth = depthType == UIDepthType.Default ? GetUIPanelDepthMax() : (int)depthType;
            if (mUINodeDict == null)
            {
                mUINodeDict = new Dictionary<string, UINode>();
            }
            if (mUINodeDict.ContainsKey(uiName))
            {
                ShowNode(mUINodeDict[uiName], depth, callback, isPreload);
                return;
            }
            CreateUINode(uiName, depth, (UINode uiNode) =>
            {
                if (uiNode == null)
                {
                    Debug.LogError("创建新的UINode为空：" + uiName);
                    return;
                }
                if (mUINodeDict.ContainsKey(uiName))
                {
                    // Shown again before the first load finished: the first node is kept.
                    Destroy(uiNode.gameObject);
                    ShowNode(mUINodeDict[uiName], depth, callback, isPreload);
                    return;
                }
                // AddComponent with the registered type. If that type does not implement IUIView,
                // the cast gives null and the window shows without hooks.
                uiNode.View = uiNode.gameObject.AddComponent(register.Key) as IUIView;
                mUINodeDict.Add(uiName, uiNode);
                ShowNode(uiNode, depth, callback, isPreload);
            }, register.Value);
        }

        private void ShowNode(UINode uiNode, int depth, Action<UINode> callback, bool isPreload)
        {
            // The hooks run only when a closed window opens, so an open one is not set up twice.
            if (!isPreload && !uiNode.IsOpen)
            {
                if (uiNode.View != null)
                {
                    uiNode.View.BeforeShowUI(uiNode);
                }
                uiNode.ShowUI(depth);
                if (uiNode.View != null)
                {
                    uiNode.View.AfterShowUI(uiNode);
                }
            }
            // The callback runs on every call, including preloads and windows that were already
            // open, so a dialog can rebind its content each time.
            if (callback != null)
            {
                callback(uiNode);
            }
        }

        /// <summary>
        /// 显示错误对话框
        /// </summary>
        /// <param name="desc"></param>
        /// <param name="coin"></param>
        public void ShowDialog(string desc, string coin = "", UIDialog.DialogType dt = UIDialog.DialogType.CLOSE, System.Action funcOk = null, System.Action funcCancal = null)
        {
            // Init is called on the window's DialogView each time, so reopening an open dialog
            // replaces its text and actions.
            ShowUIOld("UI_Dialog", UIDepthType.Default_Max, false, (node) =>
            {
                node.gameObject.GetComponent<DialogView>().Init(desc, coin, dt, funcOk, funcCancal);
            });
        }

        /// <summary>
        /// 关闭全部
        /// </summary>
        public void CloseAll()
        {
            if (mUINodeDict == null)
            {
                return;
            }
            // Nodes stay registered and are only deactivated, so a later show reuses them; each
            // closes through Close, so its view's close hooks run.
            foreach (string uiName in new List<string>(mUINodeDict.Keys))
            {
                Close(uiName);
            }
        }

        /// <summary>
        /// Loads prefabName, or uiName when that is null, then instantiates it, resets its
        /// transform under Parent, names it uiName, adds a LuaBehaviour and wraps it in a new
        /// initialized, inactive UINode passed to action. A missing prefab passes null to action.
        /// </summary>
        private void CreateUINode(string uiName, int depth, Action<UINode> action, string prefabName = null)
        {
            if (action == null)
            {
                Debug.LogError("CreateUINode--->action is null");
                return;
            }
            if (depth < 1)
            {
                depth = 1;
            }
            UINode uiNode = null;

            GameObject gmObject = null;
            Action checkAndCallback = () =>
            {
                uiNode = new UINode();
                uiNode.Init(uiName, gmObject);
                action(uiNode);
            };

            CreatePrefab(prefabName ?? uiName, (GameObject param) =>
            {
                if (param == null)
                {
                    Debug.LogError("CreateUINode------------>param");
                    action(null);
                    return;
                }
                gmObject = GameObject.Instantiate<GameObject>(param);
                // Assigning transform.parent keeps the world position, so local position, scale
                // and rotation are reset right after to place the window at the parent's origin.
                gmObject.transform.parent = Parent;
                gmObject.transform.localPosition = Vector3.zero;
                gmObject.transform.localScale = Vector3.one;
                gmObject.transform.localRotation = Quaternion.identity;
                gmObject.name = uiName;
                gmObject.AddComponent<LuaBehaviour>();
                checkAndCallback();
            });
        }
        #region 加载瓷砖

        private void CreatePrefab(string uiName, Action<GameObject> func)
        {
            StartCoroutine(CreatePrefabContinue(uiName, func));
        }

        private IEnumerator CreatePrefabContinue(string uiName, Action<GameObject> func)
        {
            // When the bundle manager returns no request, the coroutine ends without calling func,
            // so the window's action, and any show callback, is never invoked.
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.Instance.LoadAssetAsync("pkg_ui", uiName, typeof(GameObject));
            if (request == null) yield break;
            yield return StartCoroutine(request);
            if (func != null)
            {
                func(request.GetAsset<GameObject>());
            }
        }

        /// <summary>
        /// Blocking load from pkg_ui; the clone is returned with no parent, no name change and no
        /// LuaBehaviour.
        /// </summary>
        public UnityEngine.GameObject LoadPrefabSync(string uiName)
        {
            GameObject uiObj = AssetBundles.AssetBundleManager.Instance.LoadAssetSync<GameObject>("pkg_ui", uiName, typeof(GameObject));
            uiObj = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(uiObj);
            return uiObj;
        }

        public UnityEngine.GameObject LoadPrefabSyncWithLua(string uiName, Transform parent)
        {
            // Defaults: unit scale, zero local position and zero rotation.
            return LoadPrefabSyncWithLua(uiName, parent, Vector3.one, Vector3.zero, Vector3.zero);
        }

        public UnityEngine.GameObject LoadPrefabSyncWithLua(string uiName, Transform parent, Vector3 localScale, Vector3 localPositon, Vector3 localEulerAngles)
        {
            GameObject uiObj = AssetBundles.AssetBundleManager.Instance.LoadAssetSync<GameObject>("pkg_ui", uiName, typeof(GameObject));
            uiObj = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(uiObj);
            uiObj.name = uiName;
            // Parent is set first, so the local values below are applied relative to it.
            uiObj.transform.parent = parent;
            uiObj.transform.localScale = localScale;
            uiObj.transform.localPosition = localPositon;
            uiObj.transform.localEulerAngles = localEulerAngles;

            uiObj.AddComponent<LuaBehaviour>();

            return uiObj;
        }

        #endregion

        /// <summary>
        /// 获取最大的层级
        /// </summary>
        /// <returns></returns>
        public int GetUIPanelDepthMax()
        {
            List<UIPanel> listUIPanel = new List<UIPanel>();
            // Only active panels under Parent are found, so closed windows keep their depths;
            // panels at or above Default_Max are left alone.
            UIPanel[] arrPanels = Parent.gameObject.GetComponentsInChildren<UIPanel>();
            foreach (var item in arrPanels)
            {
                if (item.depth >= (int)UIDepthType.Default_Max)
                {
                    continue;
                }
                listUIPanel.Add(item);
            }
            listUIPanel.Sort(SortUIDepth);

            // Open panels are renumbered from 2 upward in their current order. Example: depths 5,
            // 10 and 3 sort to 3, 5, 10 and become 2, 3, 4, and the method returns 5; with no open
            // panels it returns 2.
            int defaultDepth = 1;
            foreach (var item in listUIPanel)
            {
                defaultDepth++;
                item.depth = defaultDepth;
                item.sortingOrder = 0;
            }
            //最终返回的层级要比panel的层级高1
            defaultDepth += 1;
            return defaultDepth;
        }

        /// <summary>
        /// 对panel进行排序
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private int SortUIDepth(UIPanel a, UIPanel b)
        {
            // Ascending by depth; List.Sort is unstable, so panels of equal depth may swap places.
            return a.depth.CompareTo(b.depth);
        }

        /// <summary>
        /// 改变层级
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="panelTop"></param>
        public void ChangeRenderQueueNow(GameObject obj, UIPanel panelTop)
        {
            Renderer[] arrRender = obj.GetComponentsInChildren<Renderer>(true);
            foreach (var item in arrRender)
            {
                if (item.material != null)
                {
                    // Two below the panel's starting queue, so these renderers are drawn just
                    // before the panel's widgets; item.material gives each renderer its own
                    // material instance.
                    item.material.renderQueue = panelTop.startingRenderQueue - 2;
                }
                //处理sortorder
                item.sortingOrder = 0;
            }
        }

        public void ChangeRenderQueueContinue(GameObject obj, UIPanel panelTop)
        {
            // Reuses an existing UISortParticle on obj and only retargets it to panelTop.
            UISortParticle particleSystem = obj.GetComponent<UISortParticle>();
            if (particleSystem == null)
            {
                particleSystem = obj.AddComponent<UISortParticle>();
            }
            particleSystem.target = panelTop;

        }

        /// <summary>
        /// 显示通用对话框
        /// </summary>
        /// <param name="text"></param>
        /// <param name="okDel"></param>
        public void ShowCommonDialog(string text,Action okDel)
        {
            // Uses the Default depth, so this dialog goes just above the open windows rather than
            // at Default_Max like ShowDialog.
            ShowUIOld("UI_Common_Dialog",UIDepthType.Default,false,(node)=>
            {
                node.gameObject.GetComponent<CommonDialogView>().Init(text, okDel);
            });
        }

        /// <summary>
        /// Wraps one window's GameObject with an open or closed state. ShowUI and CloseUI act only
        /// on the matching state, so repeated calls do nothing. Each panel's depth at first show is
        /// remembered, so later shows add to that value rather than to the shifted one.
        /// </summary>
        public class UINode
        {
            private enum UINodeStatus
            {
                NotCreated = 0,
                Closed = 1,
                Opening = 2,
            }

            /// <summary>
            /// NotCreated until Init. Init moves it to Closed, and afterwards only ShowUI and
            /// CloseUI change it.
            /// </summary>
            private UINodeStatus mUINodeStatus;
            /// <summary>
            /// Panel instance ID → that panel's depth when this node first showed it.
            /// </summary>
            private Dictionary<int, int> mOriginDepthDict = new Dictionary<int, int>();
            private bool mIsInit = false;
            private string mUIName;
            private GameObject mUIGameObject;
            private Transform mTransform;

            /// <summary>
            /// The window's view, whose hooks run around each show and close.
            /// </summary>
            public IUIView View;

            public bool IsOpen
            {
                get { return mUINodeStatus == UINodeStatus.Opening; }
            }

            public GameObject gameObject
            {
                get
                {
                    return mUIGameObject;
                }
            }

            public Transform transform
            {
                get
                {
                    return mTransform;
                }
            }

            public string name
            {
                get
                {
                    return mUIName;
                }
            }

            public void Init(string uiName, GameObject go)
            {
                // A second Init call is ignored, so a node keeps its first name and object.
                if (mIsInit)
                {
                    return;
                }
                mUIName = uiName;
                mUIGameObject = go;
                mTransform = go.transform;
                mUINodeStatus = UINodeStatus.Closed;

                mUIGameObject.transform.localScale = Vector3.one;
                // Starts hidden, matching the Closed state, so nothing is visible until ShowUI.
                mUIGameObject.SetActive(false);
                mIsInit = true;
            }
            /// <summary>
            /// 关闭窗口
            /// </summary>
            public void CloseUI()
            {
                if (mUIGameObject != null && mUINodeStatus == UINodeStatus.Opening)
                {
                    mUIGameObject.SetActive(false);
                    mUINodeStatus = UINodeStatus.Closed;
                }
            }
            /// <summary>
            /// 显示窗口
            /// </summary>
            /// <param name="depth"></param>
            public void ShowUI(int depth)
            {
                if (mUIGameObject != null && mUINodeStatus == UINodeStatus.Closed)
                {
                    // 得到这个窗口下面的所有Panel组件
                    UIPanel[] panels = mUIGameObject.GetComponentsInChildren<UIPanel>(true);
                    foreach (UIPanel item in panels)
                    {
                        int originDepth;
                        if (mOriginDepthDict.ContainsKey(item.GetInstanceID()))
                        {
                            mOriginDepthDict.TryGetValue(item.GetInstanceID(), out originDepth);
                        }
                        else
                        {
                            originDepth = item.depth;
                            mOriginDepthDict.Add(item.GetInstanceID(), originDepth);
                        }
                        // Example: a panel authored at depth 3 and shown at depth 5 gets 8; shown
                        // later at 7 it gets 10, not 15, because the stored 3 is used even after
                        // GetUIPanelDepthMax has renumbered the panel.
                        int finalDepth = depth + originDepth;
                        item.depth = finalDepth;
                        item.sortingOrder = 0;
                    }
                    mUIGameObject.SetActive(true);

                    mUINodeStatus = UINodeStatus.Opening;
                }
            }

        }
    }
}
