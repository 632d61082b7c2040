using System;
using System.Reflection.Emit;

#if UNITY_5_3_OR_NEWER
using UnityEngine;
#endif

namespace LuaInterface
{
    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5
    }

    public enum EventOp
    {
        None,
        Add,
        Sub
    }

    public static class ToLuaFlags
    {
        public const int INDEX_ERROR = 0x1;
        public const int USE_INT64 = 0x2;
    }

    public delegate int LuaCSFunction(IntPtr luaState);
    public delegate void LuaHook(IntPtr L, ref Lua_Debug ar);
}
