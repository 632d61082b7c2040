/*
 * Base class that hands subclasses the application's managers through the AppFacade singleton.
 * Each protected property asks the facade for its manager by a string key on first use and keeps
 * the result in a private field, so later reads skip the lookup. A null result is not remembered:
 * the field stays null and the lookup is retried on the next read, so a manager registered after a
 * subclass first touches it is still found. Every subclass instance keeps its own cache.
 */
using UnityEngine;
using LuaFramework.Manager;
using LuaFramework;

public class AppView: View {
    private AppFacade m_Facade;
    private ResourceManager m_ResMgr;
    private NetworkManager m_NetMgr;
    private MusicManager m_MusicMgr;
    private TimerManager m_TimerMgr;
    private ThreadManager m_ThreadMgr;
    private PanelManager m_PanelMgr;
    private LoadManager m_Loader;
    private SceneManager m_scene;
    private GameManager m_game;
    private WheelManager m_wheel;
    private DataManager m_data;
    private ApiManager m_api;
    private HttpManager m_Http;
    private RecordManager m_Record;
    private ADsManager m_AD;
    protected AppFacade facade {
        get {
            // Cached on first read; AppFacade.Instance itself creates the singleton if none exists
            // yet.
            if (m_Facade == null) {
                m_Facade = AppFacade.Instance;
            }
            return m_Facade;
        }
    }

    /// <summary>
    /// Keys are plain strings passed to GetManager, so renaming a manager class leaves its key
    /// unchanged; the key must match the name the manager was registered under.
    /// </summary>
    protected LuaFramework.Manager.ResourceManager ResMgr {
        get {
            if (m_ResMgr == null) {
                m_ResMgr = facade.GetManager<ResourceManager>("ResourceManager");
            }
            return m_ResMgr;
        }
    }

    protected LuaFramework.Manager.NetworkManager NetMgr {
        get {
            if (m_NetMgr == null) {
                m_NetMgr = facade.GetManager<NetworkManager>("NetworkManager");
            }
            return m_NetMgr;
        }
    }

    protected LuaFramework.Manager.MusicManager MusicMgr {
        get {
            if (m_MusicMgr == null) {
                m_MusicMgr = facade.GetManager<MusicManager>("MusicManager");
            }
            return m_MusicMgr;
        }
    }

    /// <summary>
    /// This lookup uses the key "TimeManager", which differs from the class name, so the timer
    /// manager is found only if it was registered under that exact string.
    /// </summary>
    protected LuaFramework.Manager.TimerManager TimerMgr {
        get {
            if (m_TimerMgr == null) {
                m_TimerMgr = facade.GetManager<TimerManager>("TimeManager");
            }
            return m_TimerMgr;
        }
    }

    protected LuaFramework.Manager.ThreadManager ThreadMgr {
        get {
            if (m_ThreadMgr == null) {
                m_ThreadMgr = facade.GetManager<ThreadManager>("ThreadManager");
            }
            return m_ThreadMgr;
        }
    }

    protected LuaFramework.Manager.PanelManager PanelMgr {
        get {
            if (m_PanelMgr == null) {
                m_PanelMgr = facade.GetManager<PanelManager>("PanelManager");
            }
            return m_PanelMgr;
        }
    }

    protected LuaFramework.Manager.LoadManager LoadMgr {
        get {
            if (m_Loader == null) {
                m_Loader = facade.GetManager<LoadManager>("LoadManager");
            }
            return m_Loader;
        }
    }

    protected LuaFramework.Manager.SceneManager SceneMgr
    {
        get
        {
            if (m_scene == null)
            {
                m_scene = facade.GetManager<SceneManager>("SceneManager");
            }
            return m_scene;
        }
    }

    protected LuaFramework.Manager.GameManager GameMgr
    {
        get
        {
            if (m_game == null)
            {
                m_game = facade.GetManager<GameManager>("GameManager");
            }
            return m_game;
        }
    }

    protected WheelManager WheelMgr
    {
        get
        {
            if (m_wheel == null)
            {
                m_wheel = facade.GetManager<WheelManager>("WheelManager");
            }
            return m_wheel;
        }
    }

    /// <summary>
    /// WheelManager reads section data, records and sounds through DataMgr, RecordMgr and MusicMgr,
    /// so those managers must be registered before it rolls.
    /// </summary>
    protected DataManager DataMgr {
        get {
            if (m_data == null)
            {
                m_data = facade.GetManager<DataManager>("DataManager");
            }
            return m_data;
        }
    }

    protected ApiManager APIMgr
    {
        get
        {
            if (m_api == null)
            {
                m_api = facade.GetManager<ApiManager>("ApiManager");
            }
            return m_api;
        }
    }

    protected HttpManager HttpMgr
    {
        get
        {
            if (m_Http == null)
            {
                m_Http = facade.GetManager<HttpManager>("HttpManager");
            }
            return m_Http;
        }
    }
    /// <summary>
    /// RecordMgr and ADsMgr follow the same pattern: looked up once per instance and cached only
    /// after a non-null result.
    /// </summary>
    protected RecordManager RecordMgr
    {
        get
        {
            if (m_Record == null)
            {
                m_Record = facade.GetManager<RecordManager>("RecordManager");
            }
            return m_Record;
        }
    }
    protected ADsManager ADsMgr
    {
        get
        {
            if(m_AD == null)
            {
                m_AD = facade.GetManager<ADsManager>("ADsManager");
            }
            return m_AD;
        }
    }
}
