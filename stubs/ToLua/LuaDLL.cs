// Stand-in for ToLua (the Unity Lua binding): the LuaDLL calls that generated wraps make, the
// Lua_Debug struct and the MonoPInvokeCallback attribute. The calls act on a real Lua 5.4 state
// (KeraLua). Errors are recorded rather than raised, so no Lua error crosses a managed frame.
using System;
using NativeLua = KeraLua.Lua;

namespace LuaInterface
{
    /// <summary>Debug record named by the LuaHook delegate; the stand-in never fills it.</summary>
    public struct Lua_Debug
    {
        public int eventcode;
        public string name;
        public string source;
        public int currentline;
    }

    /// <summary>Marks a method that native Lua calls back; it has no effect here.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L)
        {
            return NativeLua.FromIntPtr(L).GetTop();
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            NativeLua lua = NativeLua.FromIntPtr(L);

            if (str == null)
            {
                lua.PushNil();
            }
            else
            {
                lua.PushString(str);
            }
        }

        public static void lua_pushinteger(IntPtr L, long n)
        {
            NativeLua.FromIntPtr(L).PushInteger(n);
        }

        /// <summary>
        /// Returns the number at stackPos. A value that is not a number throws LuaException, which
        /// the wrap's catch hands to toluaL_exception.
        /// </summary>
        public static double luaL_checknumber(IntPtr L, int stackPos)
        {
            NativeLua lua = NativeLua.FromIntPtr(L);

            if (!lua.IsNumber(stackPos))
            {
                throw LuaBridge.ArgError(lua, stackPos, "number");
            }

            return lua.ToNumber(stackPos);
        }

        /// <summary>
        /// Records the error for the running callback and returns 0; the Lua side raises it once
        /// the callback has returned.
        /// </summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            LuaBridge.SetError(message);
            return 0;
        }

        public static int toluaL_exception(IntPtr L, Exception e)
        {
            LuaBridge.SetError(e.Message);
            return 0;
        }
    }
}
