/*
 * Holds the app-wide constants and derived paths that other code reads instead of writing values
 * inline: switches for debug, update and Lua loading modes, server and resource locations, config
 * and package names, resource folder prefixes, and the names managers go by. Path properties are
 * recomputed on every read from Unity's Application paths or the process's current directory, so
 * their results depend on the platform and on where the process was started. Only DebugRunRate,
 * units, UserId, SocketPort, SocketAddress and mainJson are mutable statics. The rest are const,
 * which C# copies into every caller at compile time, so changing them needs a rebuild of whatever
 * reads them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace LuaFramework {
    /// <summary>
    /// 主要用于处理app静态参数,所有静态参数定义在这里，请勿在代码中直接写参数
    /// Describe:APP常数，定义一些全局需要用到的常数变量
    /// </summary>
    public class AppConst {
        public const int WHO = 1;//1-混乱币slot,2-MS
        public const bool DebugMode = false;                //调试模式-用于内部测试

        /// <summary>
        /// A mutable static, unlike the const switches around it, so its value can be changed while
        /// the app runs.
        /// </summary>
        public static bool DebugRunRate = false;            //统计模式-进关时RecordManager.Init跑统计(host: --run-rate)

        public const bool DebugAds = false;

        public const bool ExampleMode = true;                //例子模式

        public const bool isDebugUI = false;                   // UI debug克隆 开关

        public const bool UpdateMode = true;                //更新模式

        public const bool AutoWrapMode = true;              //自动合并模式

        public const bool UsePbc = true;                    //PBC
        public const bool UseLpeg = true;                   //LPEG
        public const bool UsePbLua = true;                  //Protobuf-lua-gen
        public const bool UseCJson = true;                  //CJson
        public const bool UseSproto = true;                 //Sproto

        public const bool LuaEncode = false;
        public const bool LuaBundleMode = true;             //Lua代码AssetBundle模式
        public const bool LuaByteMode = false;              //Lua字节码模式-默认关闭 

        public const string LuaTempDir = "Lua/";            //临时目录
        public const string ExtName = ".unity3d";           //素材扩展名


        public const string WebUrl = "http://localhost:6688/";      //测试更新地址

        public const int BET_SCALE = 10;
        public const int TimerInterval = 1;
        public const int GameFrameRate = 30;                //游戏帧频

        public const string AppName = "Vagas";               //应用程序名称
        /// <summary>
        /// Joining two consts is itself a compile-time constant, so this is always the app name
        /// followed by an underscore.
        /// </summary>
        public const string AppPrefix = AppName + "_";      //应用程序前缀

        /// <summary>
        /// The list holds an empty suffix followed by K, M and B. It is a shared mutable List, so a
        /// change made by any caller is seen by all of them.
        /// </summary>
        public static List<string> units = new List<string> { "", "K", "M", "B" };

        public const string Server_Url = "";

        /// <summary>
        /// UI地址
        /// </summary>
        public static string UrlRes {
            // Returns the same fixed string on each read. Because it is a property and not a
            // const, callers fetch it at runtime instead of copying it in.
            get {
                return "https://cdn.example/RealFunSlots/";
            }
        }

        /// <summary>
        /// 资源地址
        /// </summary>
        public static string UrlVersion {
            get {
                return "http://res.example/SlotNewRes/RealFunSlots/";
            }
        }

        /// <summary>
        /// Lua基础
        /// </summary>
        public static string LuaBasePath {
            // Application.dataPath is the project's Assets folder in the editor, so this resolves
            // to Assets/uLua/Source/Base/ there.
            get { return Application.dataPath + "/uLua/Source/Base/"; }
        }

        /// <summary>
        /// Lua Wrap
        /// </summary>
        public static string LuaWrapPath {
            get { return Application.dataPath + "/uLua/Source/LuaWrap/"; }
        }

        /// <summary>
        /// Lua脚本
        /// </summary>
        public static string LuaScriptPath {
            get { return Application.dataPath + "/Resource/Lua/"; }
        }

        /// <summary>
        /// root地址
        /// </summary>
        public static string ParentPath {
            get {
                // Removes every "Assets" substring, not only the last segment, so an editor data
                // path of /proj/Assets becomes /proj/, the project root with a trailing slash.
                string _path = Application.dataPath.Replace("Assets", string.Empty);
                return _path;
            }
        }

        /// <summary>
        /// root地址
        /// </summary>
        public static string Parent_Path {
            get {
                // Turns backslashes into forward slashes so the result matches the '/' in the
                // appended segment, so C:\proj becomes C:/proj/Resource/. It depends on the
                // working directory, not on Application paths.
                return Environment.CurrentDirectory.Replace("\\", "/") + "/Resource/";
            }
        }

        /// <summary>
        /// LUA地址
        /// </summary>
        public static string Lua_Path {
            get {
                // With a working directory of /proj this gives /proj/Resource/Lua/. Parent_Path
                // supplies the slash before Lua and LuaTempDir supplies the trailing one.
                return Parent_Path + LuaTempDir;
            }
        }

        public static string ZipPath {
            get {
                return "/Users/devuser/projects/www/demo/";
            }
        }

        public static string versionFile {
            get {
                // The file name is appended with no separator, so this relies on ZipPath ending in
                // '/'.
                return ZipPath + "VersionInfo.bytes";
            }
        }

        /// <summary>
        /// These are mutable statics, unlike the consts, so they can be assigned at runtime.
        /// </summary>
        public static string UserId = "player";             //测试帐号
        public static int SocketPort = 0;                   //Socket服务器端口
        public static string SocketAddress = string.Empty;  //Socket服务器地址

        public static string ExtractPath {
            get {
                // Normalizes slashes, removes the SlotClassicU3D name wherever it appears, then
                // appends Vagas/. D:\work\SlotClassicU3D gives D:/work/Vagas/. If the name is
                // absent, no slash is added, so /proj gives /projVagas/.
                return Environment.CurrentDirectory.Replace("\\", "/").Replace("SlotClassicU3D", string.Empty) + "Vagas/";
            }
        }

        public static string versionFileInside {
            get {
                // This sits under Application.streamingAssetsPath, the folder Unity copies
                // unchanged into the build.
                return Application.streamingAssetsPath + "/MyData/v.bytes";
            }
        }

        public static string FrameworkRoot {
            get {
                return Application.dataPath + "/LuaFramework";
            }
        }

        /// <summary>
        /// A struct with no instance data, used only to group config name constants under
        /// AppConst.CONFIG_NAME. Unlike the other entries, CONFIG_SECTION ends with an underscore.
        /// </summary>
        public struct CONFIG_NAME {
            public const string CONFIG_MAIN = "main";
            public const string CONFIG_DAILY_MISSION = "dailyMission";
            public const string CONFIG_EFFECT = "effect";
            public const string CONFIG_FACEBOOK_BOX = "facebookBox";
            public const string CONFIG_GATE = "gate";
            public const string CONFIG_LEVEL = "level";
            public const string CONFIG_PIG = "pig";
            public const string CONFIG_SIGN = "sign";
            public const string CONFIG_STORE = "store";
            public const string CONFIG_TOURNAMENT = "tournament";
            public const string CONFIG_VIP = "vip";
            public const string CONFIG_SECTION = "section_";
            public const string CONFIG_SLIDER = "slider";
        }

        /// <summary>
        /// Its file name matches CONFIG_MAIN plus .json, but nothing links the two, so renaming one
        /// leaves the other unchanged.
        /// </summary>
        public static string mainJson = "Config/main.json";
        
        public const int Level15ToWeight = 6;
        public const int Level30ToWeight = 11;
        public const int CONNECTION_CHECK_TIME = 10;
        public const string RES_PKG_UI = "pkg_ui";
        public const string RES_PKG_SOUND_COMMON = "pkg_sound_common";
        public const string RES_PKG_SOUND_SCENE = "pkg_sound_scene";
        public const string RES_PKG_EFFECT_SCENE = "pkg_effect_scene";
        public const string RES_PKG_CONFIG = "pkg_config";
        public const string RES_PKG_LUA = "pkg_lua";
        public const string RES_PKG_TOLUA = "pkg_tolua";
        public const int RESPONSE_OK = 1;
        public const string VERSION_FILE_SECTION = "section.version";

        //--------------------------------       Slot       ---------------------------------------------------------
        private const string Common_Path = "Res/";                                                                  // 公共资源
        /// <summary>
        /// Each folder repeats the Res/ prefix as a literal instead of using the private
        /// Common_Path, so editing Common_Path does not move any of these folders.
        /// </summary>
        public const string MAP_PATH = "Res/Map/";
        public const string SCENE_PATH = "Res/Scene/";
        public const string EFFECT_PATH = "Res/Effects/";
        public const string MODEL_PATH = "Res/model/";
        public const string CHAR_PATH = "Res/Equipment/";
        public const string WEAPON_PATH = "Res/Weapon/";
        public const string UI_PATH = "Res/UI/Empty_UI/";
        public const string ATLS_PATH = "Res/UI/Atlas/";
        public const string ATLS_POOL = "Res/UI/AtlasPool/";
        public const string FONT_POOL = "Res/UI/FontPool/";
        public const int BIG_WIN_TIMES = 80;
    }

    /// <summary>
    /// 管理器名
    /// </summary>
    public class ManagerName {
        /// <summary>
        /// Game equals the literal that GlobalGenerator uses to find and name its GameObject, but
        /// that code does not reference this constant, so the two have to be kept in step by hand.
        /// </summary>
        public const string Lua = "LuaScriptMgr";
        public const string Game = "GameManager";
        public const string Timer = "TimeManager";
        public const string Music = "MusicManager";
        public const string Panel = "PanelManager";
        public const string Network = "NetworkManager";
        public const string Resource = "ResourceManager";
        public const string Thread = "ThreadManager";
        public const string Load = "LoadManager";
        public const string scene = "SceneManager";
        public const string UI = "UIManager";
        public const string DB = "DBManager";
        public const string Wheel = "WheelManager";
        public const string Data = "DataManager";
        public const string Api = "ApiManager";
        public const string Http = "HttpManager";
        public const string Record = "RecordManager";
        public const string PlayerInfo = "PlayerInfoManager";
        public const string ObjectPool = "ObjectPoolManager";
        public const string AssetBundleManager = "AssetBundleManager";
        public const string AD = "ADsManager";
    }
}
