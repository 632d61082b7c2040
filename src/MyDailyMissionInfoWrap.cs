/*
 * Binds MyDailyMissionInfo.UpdateDailyMission for Lua through ToLua; the callback checks its three
 * stack arguments, makes the call and reports any exception as a Lua error.
 */
using System;
using LuaInterface;

public class MyDailyMissionInfoWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(MyDailyMissionInfo), typeof(System.Object));
		L.RegFunction("UpdateDailyMission", new LuaInterface.LuaCSFunction(UpdateDailyMission));
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int UpdateDailyMission(IntPtr L)
	{
		try
		{
			// Called as missionInfo:UpdateDailyMission(type, value); the type is the number of
			// Data.DailyMissionType.
			MyDailyMissionInfo obj = (MyDailyMissionInfo)LuaInterface.ToLua.CheckObject(L, 1, typeof(MyDailyMissionInfo));
			// The Lua number is truncated to int before the enum cast, so 2.9 selects member 2.
			Data.DailyMissionType arg0 = (Data.DailyMissionType)(int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			obj.UpdateDailyMission(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
