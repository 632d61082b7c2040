// Stand-in for ToLua (the Unity Lua binding): the ToLua helpers that wraps call, and LuaBridge,
// which passes C# callbacks, objects and values between C# and a real Lua 5.4 state (KeraLua).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NativeLua = KeraLua.Lua;

namespace LuaInterface
{
    public static class ToLua
    {
        /// <summary>Pushes obj as a userdata that refers to it (nil for null).</summary>
        public static void PushObject(IntPtr L, object obj)
        {
            LuaBridge.PushObject(NativeLua.FromIntPtr(L), obj);
        }

        /// <summary>
        /// Returns the object at stackPos, or null for nil. Any other value, or an object that is
        /// not of type t, throws LuaException.
        /// </summary>
        public static object CheckObject(IntPtr L, int stackPos, Type t)
        {
            NativeLua lua = NativeLua.FromIntPtr(L);

            if (lua.IsNil(stackPos))
            {
                return null;
            }

            object obj = LuaBridge.ToObject(lua, stackPos);

            if (!lua.IsUserData(stackPos) || obj == null || !t.IsInstanceOfType(obj))
            {
                throw LuaBridge.ArgError(lua, stackPos, t.ToString());
            }

            return obj;
        }

        /// <summary>Returns the string (or number as text) at stackPos, or null for nil.</summary>
        public static string CheckString(IntPtr L, int stackPos)
        {
            NativeLua lua = NativeLua.FromIntPtr(L);

            if (lua.IsNil(stackPos))
            {
                return null;
            }

            if (!lua.IsString(stackPos))
            {
                throw LuaBridge.ArgError(lua, stackPos, "string");
            }

            return lua.ToString(stackPos, false);
        }

        /// <summary>__tostring for pushed objects: the object's ToString().</summary>
        public static int op_ToString(IntPtr L)
        {
            NativeLua lua = NativeLua.FromIntPtr(L);
            object obj = LuaBridge.ToObject(lua, 1);
            lua.PushString(obj != null ? obj.ToString() : "null");
            return 1;
        }
    }

    /// <summary>
    /// Every C# function is pushed as a C closure over one shared trampoline, with the function's
    /// id as upvalue. The trampoline returns (true, results...) or, when the callback recorded an
    /// error, (false, message); a Lua-side check then raises the error, outside managed frames.
    /// </summary>
    internal static class LuaBridge
    {
        const string RegistryPrefix = "tolua:";
        public const string ObjectMetatable = RegistryPrefix + "object";

        // Held in a static field so the GC never collects the delegate native Lua calls.
        static readonly KeraLua.LuaFunction trampoline = Trampoline;
        static readonly List<Func<IntPtr, int>> functions = new List<Func<IntPtr, int>>();
        static readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        static int nextObjectId;

        [ThreadStatic]
        static string pendingError;

        public static readonly int GcFunction = Register(CollectObject);
        public static readonly int ToStringFunction = Register(ToLua.op_ToString);

        public static void SetError(string message)
        {
            pendingError = message ?? "error";
        }

        public static LuaException ArgError(NativeLua lua, int stackPos, string expected)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})",
                stackPos, expected, lua.TypeName(stackPos)));
        }

        public static string ClassKey(Type t)
        {
            return RegistryPrefix + t.FullName;
        }

        /// <summary>Accepts any delegate of shape int(IntPtr) and returns its function id.</summary>
        public static int Register(Delegate fn)
        {
            Func<IntPtr, int> func = fn as Func<IntPtr, int>;

            if (func == null)
            {
                func = (Func<IntPtr, int>)Delegate.CreateDelegate(typeof(Func<IntPtr, int>), fn.Target, fn.Method);
            }

            lock (functions)
            {
                functions.Add(func);
                return functions.Count - 1;
            }
        }

        /// <summary>Pushes the raw closure that returns (ok, ...) for function id.</summary>
        public static void PushRaw(NativeLua lua, int id)
        {
            lua.PushInteger(id);
            lua.PushCClosure(trampoline, 1);
        }

        static int Trampoline(IntPtr L)
        {
            NativeLua lua = NativeLua.FromIntPtr(L);

            if (lua == null)
            {
                // The state is being closed; nothing is left to do.
                return 0;
            }

            Func<IntPtr, int> func;

            lock (functions)
            {
                func = functions[(int)lua.ToInteger(NativeLua.UpValueIndex(1))];
            }

            int count;
            pendingError = null;

            try
            {
                count = func(L);
            }
            catch (Exception e)
            {
                count = 0;
                SetError(e.Message);
            }

            string error = pendingError;
            pendingError = null;

            if (error != null)
            {
                lua.PushBoolean(false);
                lua.PushString(error);
                return 2;
            }

            count = Math.Max(0, Math.Min(count, lua.GetTop()));
            lua.PushBoolean(true);
            lua.Insert(-(count + 1));
            return count + 1;
        }

        public static void PushObject(NativeLua lua, object obj)
        {
            if (obj == null)
            {
                lua.PushNil();
                return;
            }

            int id;

            lock (objects)
            {
                id = ++nextObjectId;
                objects[id] = obj;
            }

            Marshal.WriteInt32(lua.NewUserData(sizeof(int)), id);

            if (lua.GetField(KeraLua.LuaRegistry.Index, ClassKey(obj.GetType())) != KeraLua.LuaType.Table)
            {
                lua.Pop(1);
                lua.GetField(KeraLua.LuaRegistry.Index, ObjectMetatable);
            }

            lua.SetMetaTable(-2);
        }

        /// <summary>__gc of pushed objects: forgets the object the userdata referred to.</summary>
        static int CollectObject(IntPtr L)
        {
            int id = ObjectId(NativeLua.FromIntPtr(L), 1);

            lock (objects)
            {
                objects.Remove(id);
            }

            return 0;
        }

        /// <summary>The id in a userdata pushed by PushObject, or 0 for any other value.</summary>
        static int ObjectId(NativeLua lua, int index)
        {
            if (lua.Type(index) != KeraLua.LuaType.UserData || !lua.GetMetaTable(index))
            {
                return 0;
            }

            lua.PushString("__tolua");
            bool ours = lua.RawGet(-2) == KeraLua.LuaType.Boolean;
            lua.Pop(2);
            return ours ? Marshal.ReadInt32(lua.ToUserData(index)) : 0;
        }

        /// <summary>Converts a Lua value to C#: nil, boolean, number (double), string or object.</summary>
        public static object ToObject(NativeLua lua, int index)
        {
            switch (lua.Type(index))
            {
                case KeraLua.LuaType.Boolean:
                    return lua.ToBoolean(index);
                case KeraLua.LuaType.Number:
                    return lua.ToNumber(index);
                case KeraLua.LuaType.String:
                    return lua.ToString(index, false);
                case KeraLua.LuaType.UserData:
                    lock (objects)
                    {
                        object obj;
                        return objects.TryGetValue(ObjectId(lua, index), out obj) ? obj : null;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Whole numbers go in as Lua integers, so they print as ToLua's numbers do ("30", not
        /// "30.0").
        /// </summary>
        public static void PushNumber(NativeLua lua, double d)
        {
            if (d == Math.Floor(d) && Math.Abs(d) < 9e15)
            {
                lua.PushInteger((long)d);
            }
            else
            {
                lua.PushNumber(d);
            }
        }

        /// <summary>Pushes a C# value: nil, boolean, string, number, or else an object.</summary>
        public static void PushValue(NativeLua lua, object value)
        {
            switch (value == null ? TypeCode.Empty : Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Empty:
                    lua.PushNil();
                    break;
                case TypeCode.Boolean:
                    lua.PushBoolean((bool)value);
                    break;
                case TypeCode.String:
                    lua.PushString((string)value);
                    break;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    if (value is Enum)
                    {
                        PushObject(lua, value);
                    }
                    else
                    {
                        PushNumber(lua, Convert.ToDouble(value));
                    }
                    break;
                default:
                    PushObject(lua, value);
                    break;
            }
        }
    }
}
namespace LuaInterface { public class LuaByteBufferAttribute : System.Attribute { } }
