/*
 * Gives Lua read access to PlayerInfoManager's static Instance and its PlayerInfo through ToLua;
 * RegVar gets null setters, so Lua cannot assign either.
 */
using System;
using LuaInterface;

public class PlayerInfoManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(PlayerInfoManager), typeof(AppView));
		L.RegVar("Instance", get_Instance, null);
		L.RegVar("PlayerInfo", get_PlayerInfo, null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			// Instance stays null until a PlayerInfoManager's Awake has run.
			LuaInterface.ToLua.PushObject(L, PlayerInfoManager.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_PlayerInfo(IntPtr L)
	{
		try
		{
			// Stack index 1 is the manager the property is read from, as in manager.PlayerInfo.
			PlayerInfoManager obj = (PlayerInfoManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(PlayerInfoManager));
			LuaInterface.ToLua.PushObject(L, obj.PlayerInfo);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
