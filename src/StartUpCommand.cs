/*
 * Startup command that first runs an environment check and stops if it fails. Otherwise it creates
 * an object carrying IronSourceEvents and attaches UpdateView and GameTime to an existing
 * GameManager object if one is found. It then registers SocketCommand for "DispatchMessage" and
 * adds each manager to AppFacade under a string key.
 */
using UnityEngine;
using Data;
using LuaFramework;
using LuaFramework.Manager;
using LuaFramework.GameBase;
using AssetBundles;

public class StartUpCommand : ControllerCommand {
    /// <summary>
    /// 启动游戏初始化
    /// </summary>
    public StartUpCommand() : base()
    {

    }

    public override void Execute(IMessage message) {
        // Returning here skips everything below, so none of the objects, components or managers in
        // this method are created or added.
        if (!Util.CheckEnvironment()) {
            return;
        }
        
        // A new GameObject created with no name argument, only to host the IronSourceEvents
        // component.
        GameObject network = new GameObject();
        network.AddComponent<IronSourceEvents>();

        GameObject gameManager = GameObject.Find("GameManager");
        // GameObject.Find returns null when no active object has this name; in that case
        // UpdateView and GameTime are skipped, but the registrations below still run.
        if (gameManager != null) {
            gameManager.AddComponent<UpdateView>();
            gameManager.AddComponent<GameTime>();
        }

        // 主消息注册 需要添加的数据
        AppFacade.Instance.RegisterCommand("DispatchMessage", typeof(SocketCommand));
        // Each manager is stored under the key string given, and some keys differ from the type
        // name, such as LuaManager as "LuaScriptMgr" and TimerManager as "TimeManager", so lookups
        // must use the key.
        AppFacade.Instance.AddManager<AssetBundleManager>("AssetBundleManager");
        AppFacade.Instance.AddManager<LuaManager>("LuaScriptMgr");
        AppFacade.Instance.AddManager<PanelManager>("PanelManager");
        AppFacade.Instance.AddManager<SceneManager>("SceneManager");
        AppFacade.Instance.AddManager<WheelManager>("WheelManager");
        AppFacade.Instance.AddManager<DataManager>("DataManager");
        AppFacade.Instance.AddManager<UIManager>("UIManager");
        AppFacade.Instance.AddManager<HttpManager>("HttpManager");
        AppFacade.Instance.AddManager<ApiManager>("ApiManager");
        AppFacade.Instance.AddManager<MusicManager>("MusicManager");
        AppFacade.Instance.AddManager<TimerManager>("TimeManager");
        AppFacade.Instance.AddManager<NetworkManager>("NetworkManager");
        AppFacade.Instance.AddManager<ResourceManager>("ResourceManager");
        AppFacade.Instance.AddManager<LoadManager>("LoadManager");
        AppFacade.Instance.AddManager<ThreadManager>("ThreadManager");
        AppFacade.Instance.AddManager<RecordManager>("RecordManager");
        AppFacade.Instance.AddManager<GameManager>("GameManager");
        AppFacade.Instance.AddManager<ADsManager>("ADsManager");
        AppFacade.Instance.AddManager<PlayerInfoManager>("PlayerInfoManager");
    }
}
