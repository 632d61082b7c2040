using UnityEngine;

namespace LuaFramework.Manager
{
    /// <summary>
    /// Starts the resource check once every manager is in place, and when the resources are ready
    /// loads the config and the player, starts Lua and enters the lobby. The GameManager object and
    /// the GUI root stay across scene loads, so the loading screen and the windows outlive a scene.
    /// </summary>
    public class GameManager : AppView
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            GameObject gui = GameObject.FindWithTag("GuiCamera");
            if (gui != null)
            {
                DontDestroyOnLoad(gui.transform.root.gameObject);
            }
        }

        void Start()
        {
            ResMgr.StartCheck();
        }

        /// <summary>
        /// Called by ResourceManager when extraction, the version check and the updates are done.
        /// </summary>
        public void OnResourceInited()
        {
            DataMgr.InitConfig();
            PlayerInfoManager.Instance.LoadData();
            NetMgr.SendConnect();
            facade.GetManager<LuaManager>(ManagerName.Lua).InitStart();
            UIEventManger.RegisterViewEvent();
            SceneMgr.BeginLoadScene("Lobby");
        }
    }
}
