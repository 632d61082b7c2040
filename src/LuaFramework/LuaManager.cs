using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Owns the Lua state: InitStart opens it, binds the C# classes that scripts read
    /// (LuaFramework.AppConst, the player's daily missions) and runs the game's scripts.
    /// </summary>
    public class LuaManager : MonoBehaviour
    {
        private LuaState lua;

        public void InitStart()
        {
            if (lua != null)
            {
                return;
            }
            lua = new LuaState();
            lua.Start();
            lua.BeginModule(null);
            lua.BeginModule("LuaFramework");
            LuaFramework_AppConstWrap.Register(lua);
            lua.EndModule();
            PlayerInfoManagerWrap.Register(lua);
            PlayerInfoWrap.Register(lua);
            MyDailyMissionInfoWrap.Register(lua);
            lua.EndModule();
            // LuaBundleMode: the scripts come from the pkg_lua bundle
            Manager.ResourceManager resMgr = AppFacade.Instance.GetManager<Manager.ResourceManager>(ManagerName.Resource);
            lua.DoString(resMgr.LoadConfig(AppConst.RES_PKG_LUA, "DailyMissionManager"), "DailyMissionManager");
        }

        /// <summary>
        /// Calls a Lua function by its dotted name; null when it does not exist.
        /// </summary>
        public object[] CallFunction(string funcName, params object[] args)
        {
            if (lua == null)
            {
                return null;
            }
            LuaFunction func = lua.GetFunction(funcName);
            if (func == null)
            {
                return null;
            }
            return func.Call(args);
        }

        void OnDestroy()
        {
            if (lua != null)
            {
                lua.Dispose();
                lua = null;
            }
        }
    }
}
