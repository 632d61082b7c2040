/*
 * Exposes the static settings of LuaFramework.AppConst to Lua scripts through tolua's class
 * registration API. Register builds one Lua class table. Numeric settings are copied in as fixed
 * constants, while string, list and integer fields are bound to small getter callbacks, and a few
 * of those also get setters. Each callback reads or writes the static C# field directly, so those
 * static fields are the only state shared between Lua and C#, and a getter always returns the
 * field's value at the moment of the read. Every callback has the same shape: read arguments from
 * the Lua stack, push results, return the number of results, and turn any C# exception into a Lua
 * error.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds no state of its own; it is used only through Register and the callbacks that Register
/// hands to the Lua state.
/// </summary>
public class LuaFramework_AppConstWrap
{
	/// <summary>
	/// Lua scripts can see AppConst only after this has run. It calls no getter; it only records
	/// callbacks and literal values for later lookups.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// Opens the class table, and every Reg call below goes into it until EndClass closes it,
		// so any new member must be registered between the two calls.
		L.BeginClass(typeof(LuaFramework.AppConst), typeof(System.Object));
		// Lua creates instances by calling AppConst.New(); the callback rejects any argument (see
		// its count check).
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateLuaFramework_AppConst));
		// Uses tolua's shared ToString bridge, so tostring() on an instance gives the result of
		// the C# ToString.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// RegConstant stores the literal number written here, not a live read of the C# field, so
		// changing a value in AppConst leaves Lua's copy unchanged until this literal is changed
		// as well. Flags reach Lua as the numbers 1 and 0, not as booleans; since Lua treats 0 as
		// true, scripts have to compare them with == 1 or == 0 rather than testing them with a
		// bare if.
		L.RegConstant("WHO", 1);
		L.RegConstant("DebugMode", 0);
		L.RegConstant("DebugRunRate", 0);
		L.RegConstant("DebugAds", 0);
		L.RegConstant("ExampleMode", 1);
		L.RegConstant("isDebugUI", 0);
		L.RegConstant("UpdateMode", 1);
		L.RegConstant("AutoWrapMode", 1);
		L.RegConstant("UsePbc", 1);
		L.RegConstant("UseLpeg", 1);
		L.RegConstant("UsePbLua", 1);
		L.RegConstant("UseCJson", 1);
		L.RegConstant("UseSproto", 1);
		L.RegConstant("LuaEncode", 0);
		L.RegConstant("LuaBundleMode", 1);
		L.RegConstant("LuaByteMode", 0);
		// A null setter makes the member readable only from Lua. The getter runs on every access,
		// so Lua sees whatever the C# member holds at that moment rather than a cached copy.
		L.RegVar("LuaTempDir", get_LuaTempDir, null);
		L.RegVar("ExtName", get_ExtName, null);
		L.RegVar("WebUrl", get_WebUrl, null);
		// Numeric constants like this one follow the same snapshot rule as the flags above: Lua
		// gets the literal 10, not the field.
		L.RegConstant("BET_SCALE", 10);
		L.RegConstant("TimerInterval", 1);
		L.RegConstant("GameFrameRate", 30);
		L.RegVar("AppName", get_AppName, null);
		L.RegVar("AppPrefix", get_AppPrefix, null);
		L.RegVar("Server_Url", get_Server_Url, null);
		L.RegVar("MAP_PATH", get_MAP_PATH, null);
		L.RegVar("SCENE_PATH", get_SCENE_PATH, null);
		L.RegVar("EFFECT_PATH", get_EFFECT_PATH, null);
		L.RegVar("MODEL_PATH", get_MODEL_PATH, null);
		L.RegVar("CHAR_PATH", get_CHAR_PATH, null);
		L.RegVar("WEAPON_PATH", get_WEAPON_PATH, null);
		L.RegVar("UI_PATH", get_UI_PATH, null);
		L.RegVar("ATLS_PATH", get_ATLS_PATH, null);
		L.RegVar("ATLS_POOL", get_ATLS_POOL, null);
		L.RegVar("FONT_POOL", get_FONT_POOL, null);
		L.RegConstant("Level15ToWeight", 6);
		L.RegConstant("Level30ToWeight", 11);
		L.RegConstant("CONNECTION_CHECK_TIME", 10);
		L.RegVar("RES_PKG_UI", get_RES_PKG_UI, null);
		L.RegVar("RES_PKG_SOUND_COMMON", get_RES_PKG_SOUND_COMMON, null);
		L.RegVar("RES_PKG_SOUND_SCENE", get_RES_PKG_SOUND_SCENE, null);
		L.RegVar("RES_PKG_EFFECT_SCENE", get_RES_PKG_EFFECT_SCENE, null);
		L.RegVar("RES_PKG_CONFIG", get_RES_PKG_CONFIG, null);
		L.RegVar("RES_PKG_LUA", get_RES_PKG_LUA, null);
		L.RegVar("RES_PKG_TOLUA", get_RES_PKG_TOLUA, null);
		L.RegConstant("RESPONSE_OK", 1);
		L.RegVar("VERSION_FILE_SECTION", get_VERSION_FILE_SECTION, null);
		L.RegConstant("BIG_WIN_TIMES", 80);
		// These five members, units through mainJson, get both a getter and a setter, so Lua can
		// change the static fields and any C# code that reads them afterwards sees the new value.
		// The members registered below them are read-only again.
		L.RegVar("units", get_units, set_units);
		L.RegVar("UserId", get_UserId, set_UserId);
		L.RegVar("SocketPort", get_SocketPort, set_SocketPort);
		L.RegVar("SocketAddress", get_SocketAddress, set_SocketAddress);
		L.RegVar("mainJson", get_mainJson, set_mainJson);
		L.RegVar("UrlRes", get_UrlRes, null);
		L.RegVar("UrlVersion", get_UrlVersion, null);
		L.RegVar("LuaBasePath", get_LuaBasePath, null);
		L.RegVar("LuaWrapPath", get_LuaWrapPath, null);
		L.RegVar("LuaScriptPath", get_LuaScriptPath, null);
		L.RegVar("ParentPath", get_ParentPath, null);
		L.RegVar("Parent_Path", get_Parent_Path, null);
		L.RegVar("Lua_Path", get_Lua_Path, null);
		L.RegVar("ZipPath", get_ZipPath, null);
		L.RegVar("versionFile", get_versionFile, null);
		L.RegVar("ExtractPath", get_ExtractPath, null);
		L.RegVar("versionFileInside", get_versionFileInside, null);
		L.RegVar("FrameworkRoot", get_FrameworkRoot, null);
		// Closes the class table opened by BeginClass; anything registered after this call would
		// not belong to AppConst.
		L.EndClass();
	}
	
	/// <summary>
	/// The attribute marks the static method as a callback invoked from native Lua code, which
	/// ahead-of-time compiled platforms need in order to build a native entry point for it. Every
	/// callback in this class carries it for the same reason.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateLuaFramework_AppConst(IntPtr L)
	{
		try
		{
			// lua_gettop returns how many values are on the stack, which here is the number of
			// arguments Lua passed.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only a call with no arguments builds an object. AppConst.New() passes zero values,
			// while AppConst:New() passes the class table as self, gives a count of 1 and falls
			// through to the error below.
			if (count == 0)
			{
				LuaFramework.AppConst obj = new LuaFramework.AppConst();
				// PushObject wraps the new instance for Lua, and returning 1 tells Lua that one
				// result is on the stack.
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}

			// Reached with any non-zero count, for example New(5) with a count of 1. luaL_throw
			// raises a Lua error with this message instead of returning a value.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LuaFramework.AppConst.New");
		}
		catch (Exception e)
		{
			// A C# exception must not unwind through the native Lua frames, so it is caught here
			// and handed back to Lua as a Lua error.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_LuaTempDir(IntPtr L)
	{
		try
		{
			// lua_pushstring puts the field's current value on the stack. Every string getter down
			// to get_FrameworkRoot repeats this read, push, return-1 shape.
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.LuaTempDir);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ExtName(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.ExtName);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_WebUrl(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.WebUrl);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_AppName(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.AppName);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_AppPrefix(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.AppPrefix);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Server_Url(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.Server_Url);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_MAP_PATH(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.MAP_PATH);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_SCENE_PATH(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.SCENE_PATH);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_EFFECT_PATH(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.EFFECT_PATH);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_MODEL_PATH(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.MODEL_PATH);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_CHAR_PATH(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.CHAR_PATH);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_WEAPON_PATH(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.WEAPON_PATH);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_UI_PATH(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.UI_PATH);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ATLS_PATH(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.ATLS_PATH);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ATLS_POOL(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.ATLS_POOL);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_FONT_POOL(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.FONT_POOL);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RES_PKG_UI(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.RES_PKG_UI);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RES_PKG_SOUND_COMMON(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.RES_PKG_SOUND_COMMON);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RES_PKG_SOUND_SCENE(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.RES_PKG_SOUND_SCENE);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RES_PKG_EFFECT_SCENE(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.RES_PKG_EFFECT_SCENE);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RES_PKG_CONFIG(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.RES_PKG_CONFIG);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RES_PKG_LUA(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.RES_PKG_LUA);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RES_PKG_TOLUA(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.RES_PKG_TOLUA);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_VERSION_FILE_SECTION(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.VERSION_FILE_SECTION);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_units(IntPtr L)
	{
		try
		{
			// units is a List<string>, so it is pushed as a wrapped C# object instead of a string;
			// Lua receives that list object and not a Lua table built from it.
			LuaInterface.ToLua.PushObject(L, LuaFramework.AppConst.units);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_UserId(IntPtr L)
	{
		try
		{
			// Because this getter reads the field on each call, a value stored through set_UserId
			// is what the next read returns.
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.UserId);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_SocketPort(IntPtr L)
	{
		try
		{
			// SocketPort is an int, so it is pushed as a Lua integer; the matching setter reads it
			// back as a number.
			LuaInterface.LuaDLL.lua_pushinteger(L, LuaFramework.AppConst.SocketPort);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_SocketAddress(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.SocketAddress);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mainJson(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.mainJson);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_UrlRes(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.UrlRes);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_UrlVersion(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.UrlVersion);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_LuaBasePath(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.LuaBasePath);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_LuaWrapPath(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.LuaWrapPath);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_LuaScriptPath(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.LuaScriptPath);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ParentPath(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.ParentPath);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Parent_Path(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.Parent_Path);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Lua_Path(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.Lua_Path);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ZipPath(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.ZipPath);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_versionFile(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.versionFile);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ExtractPath(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.ExtractPath);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_versionFileInside(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.versionFileInside);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_FrameworkRoot(IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, LuaFramework.AppConst.FrameworkRoot);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_units(IntPtr L)
	{
		try
		{
			// CheckObject takes the assigned value from stack slot 2, checks it against
			// List<string> and raises a Lua error for a value of any other type; slot 1 is left to
			// the accessor call that invokes the setter.
			System.Collections.Generic.List<string> arg0 = (System.Collections.Generic.List<string>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<string>));
			LuaFramework.AppConst.units = arg0;
			// Returning 0 tells Lua that the setter leaves no results on the stack.
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_UserId(IntPtr L)
	{
		try
		{
			// CheckString reads slot 2 as a string and raises a Lua error when it cannot. The
			// result replaces UserId for Lua and C# callers alike.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			LuaFramework.AppConst.UserId = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_SocketPort(IntPtr L)
	{
		try
		{
			// luaL_checknumber yields a double and the cast truncates it toward zero, so assigning
			// 8080.9 stores 8080 and assigning -1.5 stores -1. A value that is not a number raises
			// a Lua error before anything is stored.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			LuaFramework.AppConst.SocketPort = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_SocketAddress(IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// The setter only assigns the field; nothing else in this class acts on the new
			// address.
			LuaFramework.AppConst.SocketAddress = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_mainJson(IntPtr L)
	{
		try
		{
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// mainJson is stored as the exact string Lua passed, and no parsing happens here
			// beyond the string check above.
			LuaFramework.AppConst.mainJson = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
