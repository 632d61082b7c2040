// Stand-in for ToLua (the Unity Lua binding): LuaFunction, a C# handle on a Lua function held in
// the registry of a real Lua 5.4 state (KeraLua). Lua errors come back as LuaException.
using System;
using KeraLua;
using NativeLua = KeraLua.Lua;

namespace LuaInterface
{
    public class LuaFunction
    {
        readonly LuaState state;
        int reference;
        // Stack top before BeginPCall pushed the function.
        int beginTop = -1;

        internal LuaFunction(LuaState state, int reference)
        {
            this.state = state;
            this.reference = reference;
        }

        /// <summary>Calls the function with args and returns all its results.</summary>
        public object[] Call(params object[] args)
        {
            BeginPCall();

            try
            {
                if (args != null)
                {
                    foreach (object arg in args)
                    {
                        Push(arg);
                    }
                }

                PCall();
                NativeLua lua = Lua();
                object[] results = new object[lua.GetTop() - beginTop];

                for (int i = 0; i < results.Length; i++)
                {
                    results[i] = LuaBridge.ToObject(lua, beginTop + 1 + i);
                }

                return results;
            }
            finally
            {
                EndPCall();
            }
        }

        /// <summary>Pushes the function; arguments follow with Push, then PCall and EndPCall.</summary>
        public void BeginPCall()
        {
            NativeLua lua = Lua();
            beginTop = lua.GetTop();
            lua.RawGetInteger(LuaRegistry.Index, reference);
        }

        public void Push(double num)
        {
            LuaBridge.PushNumber(Lua(), num);
        }

        public void Push(object obj)
        {
            LuaBridge.PushValue(Lua(), obj);
        }

        /// <summary>Calls with the pushed arguments; the results stay on the stack until EndPCall.</summary>
        public void PCall()
        {
            NativeLua lua = Lua();
            int argCount = lua.GetTop() - beginTop - 1;

            if (lua.PCall(argCount, -1, 0) != LuaStatus.OK)
            {
                string message = lua.ToString(-1, false) ?? "error";
                lua.SetTop(beginTop);
                throw new LuaException(message);
            }
        }

        public void EndPCall()
        {
            if (beginTop >= 0 && state.lua != null)
            {
                state.lua.SetTop(beginTop);
            }

            beginTop = -1;
        }

        NativeLua Lua()
        {
            if (state.lua == null || reference == 0)
            {
                throw new ObjectDisposedException("LuaFunction");
            }

            return state.lua;
        }
    }
}
