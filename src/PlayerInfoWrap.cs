/*
 * Lets Lua read PlayerInfo._missionInfo through ToLua with no setter; the getter checks that
 * argument 1 is a PlayerInfo and pushes that field.
 */
using System;
using LuaInterface;

public class PlayerInfoWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(PlayerInfo), typeof(System.Object));
		L.RegVar("_missionInfo", get__missionInfo, null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get__missionInfo(IntPtr L)
	{
		try
		{
			PlayerInfo obj = (PlayerInfo)LuaInterface.ToLua.CheckObject(L, 1, typeof(PlayerInfo));
			LuaInterface.ToLua.PushObject(L, obj._missionInfo);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
