/*
 * Exposes QAVAuthBuffer to Lua through ToLua. Register builds the class table on a LuaState and
 * binds GenAuthBuffer, a New constructor, tostring and a MyLibName property to the static
 * callbacks below. Each callback reads its arguments from the Lua stack, returns how many values
 * it pushed, and turns any .NET exception into a Lua error.
 */
using System;
using LuaInterface;

public class TencentMobileGaming_QAVAuthBufferWrap
{
	public TencentMobileGaming_QAVAuthBufferWrap()
	{
	}

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TencentMobileGaming.QAVAuthBuffer), typeof(object), null);
		L.RegFunction("GenAuthBuffer", GenAuthBuffer);
		L.RegFunction("New", _CreateTencentMobileGaming_QAVAuthBuffer);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// The null setter makes MyLibName read-only from Lua.
		L.RegVar("MyLibName", get_MyLibName, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateTencentMobileGaming_QAVAuthBuffer(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			
			// Only a call with no arguments constructs an object; New(1) raises a Lua error
			// instead.
			if (count == 0)
			{
				TencentMobileGaming.QAVAuthBuffer obj = new TencentMobileGaming.QAVAuthBuffer();
				ToLua.PushObject(L, obj);
				return 1;
			}
			
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: TencentMobileGaming.QAVAuthBuffer.New");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GenAuthBuffer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			// The Lua number is cast to int, which truncates toward zero, so 3.7 becomes 3.
			System.Int32 arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			string arg1 = ToLua.CheckString(L, 2);
			string arg2 = ToLua.CheckString(L, 3);
			string arg3 = ToLua.CheckString(L, 4);
			Byte[] o = TencentMobileGaming.QAVAuthBuffer.GenAuthBuffer(arg0, arg1, arg2, arg3);
			// The byte array goes back to Lua as a single return value.
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MyLibName(IntPtr L)
	{
		try
		{
			// Every read returns this same fixed string.
			LuaDLL.lua_pushstring(L, "gmesdk");
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
