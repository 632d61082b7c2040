// Stand-in for the Unity engine: scenes. Engine scenes are not written: the host registers, for
// each scene name, the root objects (with child paths, tags and component types) that the scene
// holds. Loading a scene, at the start of the next frame, destroys every object not kept by
// DontDestroyOnLoad and builds the named scene; its objects then wake as a loaded scene's do.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>One object of a registered scene: a path such as "GUI/Camera", its tag and components.</summary>
    public sealed class SceneObject
    {
        public readonly string Path;
        public readonly string Tag;
        public readonly Type[] Components;

        public SceneObject(string path, string tag, params Type[] components)
        {
            Path = path;
            Tag = tag;
            Components = components;
        }

        public SceneObject(string path, params Type[] components) : this(path, null, components) { }
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, SceneObject[]> sScenes = new Dictionary<string, SceneObject[]>();
        static string sActive = string.Empty;
        static string sPending;
        static AsyncOperation sPendingOp;

        /// <summary>Registers what a scene holds; the host does this for each scene of the build.</summary>
        public static void Register(string sceneName, params SceneObject[] objects)
        {
            sScenes[sceneName] = objects;
            Engine.BeforeFrame = LoadPending;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = sActive };
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!sScenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            sPending = sceneName;
            sPendingOp = new AsyncOperation();
            return sPendingOp;
        }

        internal static void ResetLoaded()
        {
            sActive = string.Empty;
            sPending = null;
        }

        static void LoadPending()
        {
            if (sPending == null) return;
            string sceneName = sPending;
            AsyncOperation op = sPendingOp;
            sPending = null;
            foreach (GameObject go in Engine.RootObjects())
            {
                if (!go.mKeepOnLoad) Engine.DestroyNow(go);
            }
            sActive = sceneName;
            var roots = new List<GameObject>();
            using (Engine.Suspend())
            {
                foreach (SceneObject o in sScenes[sceneName])
                {
                    string[] parts = o.Path.Split('/');
                    GameObject go = null;
                    Transform parent = null;
                    foreach (string part in parts)
                    {
                        Transform next = parent != null ? parent.Find(part) : null;
                        if (next == null && parent == null)
                        {
                            GameObject existing = roots.Find(r => r.name == part);
                            next = existing != null ? existing.transform : null;
                        }
                        if (next == null)
                        {
                            next = new GameObject(part).transform;
                            next.SetParent(parent, false);
                            if (parent == null) roots.Add(next.gameObject);
                        }
                        parent = next;
                        go = next.gameObject;
                    }
                    if (o.Tag != null) go.tag = o.Tag;
                    foreach (Type t in o.Components) go.AddComponent(t);
                }
            }
            foreach (GameObject root in roots) Engine.Activate(root);
            op.mDone = true;
        }
    }
}
