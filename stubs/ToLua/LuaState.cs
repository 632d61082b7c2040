// Stand-in for ToLua (the Unity Lua binding): LuaState owns a real Lua 5.4 state (KeraLua), runs
// chunks, finds functions, and lays out the module and class tables that generated wraps register.
using System;
using KeraLua;
using NativeLua = KeraLua.Lua;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        public LuaException(string message)
            : base(message)
        {
        }
    }

    public class LuaState : IDisposable
    {
        // Lua side of the bridge. check raises a recorded error at the caller of the C# function;
        // newclass builds a class table whose metatable reads getters and calls setters live; the
        // class table is its instances' metatable.
        const string Helpers = @"
local function check(ok, ...)
    if ok then return ... end
    error((...), 2)
end

local function wrap(raw)
    return function(...) return check(raw(...)) end
end

local function newclass(name, gc, tostr)
    local getters, setters = {}, {}
    local class = { __tolua = true, __gc = gc, __tostring = tostr }
    -- an instance (userdata) reads its class's functions, and getters with itself as argument 1
    class.__index = function(o, k)
        local get = getters[k]
        if get ~= nil then return check(get(o)) end
        return rawget(class, k)
    end
    setmetatable(class, {
        __index = function(t, k)
            local get = getters[k]
            if get ~= nil then return check(get(t)) end
            return nil
        end,
        __newindex = function(t, k, v)
            local set = setters[k]
            if set ~= nil then return check(set(t, v)) end
            if getters[k] ~= nil then
                error(name .. '.' .. tostring(k) .. ' is read-only', 2)
            end
            error('field or property ' .. tostring(k) .. ' does not exist in ' .. name, 2)
        end,
    })
    return class, getters, setters
end

local function find(path)
    local v = _G
    for key in string.gmatch(path, '[^%.]+') do
        if type(v) ~= 'table' then return nil end
        v = v[key]
    end
    return v
end

return wrap, newclass, find
";

        internal NativeLua lua;
        readonly int wrapRef;
        readonly int newClassRef;
        readonly int findRef;
        // Between BeginClass and EndClass: stack slot of the class table; its getters and setters
        // tables sit in the next two slots.
        int classIndex;

        public LuaState()
        {
            lua = new NativeLua(true);
            Check(lua.LoadString(Helpers, "tolua"));
            Check(lua.PCall(0, 3, 0));
            findRef = lua.Ref(LuaRegistry.Index);
            newClassRef = lua.Ref(LuaRegistry.Index);
            wrapRef = lua.Ref(LuaRegistry.Index);

            // Metatable of objects whose type has no registered class.
            PushNewClass("object");
            lua.Pop(2);
            lua.SetField((int)LuaRegistry.Index, LuaBridge.ObjectMetatable);
        }

        /// <summary>Everything is ready once constructed; kept for the callers' start sequence.</summary>
        public void Start()
        {
        }

        /// <summary>Pushes the named table of the current module (created if missing); null is the global table.</summary>
        public void BeginModule(string name)
        {
            if (name == null)
            {
                lua.PushGlobalTable();
                return;
            }

            if (lua.GetField(-1, name) != LuaType.Table)
            {
                lua.Pop(1);
                lua.NewTable();
                lua.PushCopy(-1);
                lua.SetField(-3, name);
            }
        }

        public void EndModule()
        {
            lua.Pop(1);
        }

        /// <summary>
        /// Creates the class table for t under its Name in the current module. Its instances use it
        /// as metatable. baseType is not consulted: the wraps here all derive from System.Object.
        /// </summary>
        public void BeginClass(Type t, Type baseType)
        {
            PushNewClass(t.FullName);
            classIndex = lua.GetTop() - 2;
            lua.PushCopy(classIndex);
            lua.SetField(classIndex - 1, t.Name);
            lua.PushCopy(classIndex);
            lua.SetField((int)LuaRegistry.Index, LuaBridge.ClassKey(t));
        }

        public void EndClass()
        {
            lua.SetTop(classIndex - 1);
        }

        /// <summary>Sets class[name] to a Lua function that calls func, an int(IntPtr) delegate.</summary>
        public void RegFunction(string name, Delegate func)
        {
            lua.RawGetInteger(LuaRegistry.Index, wrapRef);
            LuaBridge.PushRaw(lua, LuaBridge.Register(func));
            lua.Call(1, 1);
            RawSetField(classIndex, name);
        }

        public void RegConstant(string name, double d)
        {
            LuaBridge.PushNumber(lua, d);
            RawSetField(classIndex, name);
        }

        /// <summary>
        /// Reading class[name] calls get each time; assigning calls set with (class, value) on the
        /// stack. A null set makes the name read-only.
        /// </summary>
        public void RegVar(string name, Delegate get, Delegate set)
        {
            LuaBridge.PushRaw(lua, LuaBridge.Register(get));
            lua.SetField(classIndex + 1, name);

            if (set != null)
            {
                LuaBridge.PushRaw(lua, LuaBridge.Register(set));
                lua.SetField(classIndex + 2, name);
            }
        }

        public void DoString(string chunk, string chunkName = "LuaState.DoString")
        {
            int top = lua.GetTop();

            try
            {
                Check(lua.LoadString(chunk, chunkName));
                Check(lua.PCall(0, 0, 0));
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        /// <summary>Returns the function at a dotted path such as "Game.OnInit", or null.</summary>
        public LuaFunction GetFunction(string name)
        {
            int top = lua.GetTop();
            lua.RawGetInteger(LuaRegistry.Index, findRef);
            lua.PushString(name);

            if (lua.PCall(1, 1, 0) != LuaStatus.OK || lua.Type(-1) != LuaType.Function)
            {
                lua.SetTop(top);
                return null;
            }

            return new LuaFunction(this, lua.Ref(LuaRegistry.Index));
        }

        public void Dispose()
        {
            if (lua != null)
            {
                lua.Dispose();
                lua = null;
            }
        }

        /// <summary>Throws the message on top of the stack if status is an error.</summary>
        internal void Check(LuaStatus status)
        {
            if (status != LuaStatus.OK)
            {
                string message = lua.ToString(-1, false) ?? status.ToString();
                lua.Pop(1);
                throw new LuaException(message);
            }
        }

        /// <summary>
        /// Pops a value into table[name] without metamethods (the class table's __newindex only
        /// takes registered setters).
        /// </summary>
        void RawSetField(int table, string name)
        {
            lua.PushString(name);
            lua.Insert(-2);
            lua.RawSet(table);
        }

        /// <summary>Pushes a new class table with its getters and setters tables.</summary>
        void PushNewClass(string name)
        {
            lua.RawGetInteger(LuaRegistry.Index, newClassRef);
            lua.PushString(name);
            LuaBridge.PushRaw(lua, LuaBridge.GcFunction);
            lua.RawGetInteger(LuaRegistry.Index, wrapRef);
            LuaBridge.PushRaw(lua, LuaBridge.ToStringFunction);
            lua.Call(1, 1);
            lua.Call(3, 3);
        }
    }
}
