/*
 * Holds one shared static byte array marked with LuaByteBufferAttribute for the Lua binding.
 */
using UnityEngine;
using LuaInterface;

public static class TestProtol 
{
	[LuaByteBufferAttribute]
    public static byte[] data;
}
