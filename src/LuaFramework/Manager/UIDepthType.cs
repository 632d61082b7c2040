/*
 * Names UI depth values, with Error_Window at 200, above Default_Max at 100.
 */
using UnityEngine;
using LuaFramework;

namespace LuaFramework.Manager{
	public enum UIDepthType{
		Default = 1,
		Default_Max = 100,
		Error_Window = 200,
	}
}
