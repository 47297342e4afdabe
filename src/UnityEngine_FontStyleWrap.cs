/*
 * Exposes the UnityEngine.FontStyle enum to Lua. Register adds one getter per enum value and an
 * IntToEnum function, then installs the type check and push hooks used when this enum type is
 * marshalled.
 */
using System;
using LuaInterface;

public class UnityEngine_FontStyleWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(UnityEngine.FontStyle));
		L.RegVar("Normal", get_Normal, null);
		L.RegVar("Bold", get_Bold, null);
		L.RegVar("Italic", get_Italic, null);
		L.RegVar("BoldAndItalic", get_BoldAndItalic, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
		// Later generic checks and pushes for FontStyle go through CheckType and Push below.
		TypeTraits<UnityEngine.FontStyle>.Check = CheckType;
		StackTraits<UnityEngine.FontStyle>.Push = Push;
	}

	static void Push(IntPtr L, UnityEngine.FontStyle arg)
	{
		// Casting to Enum boxes the value and selects the Enum overload of ToLua.Push.
		ToLua.Push(L, (Enum)arg);
	}

	static bool CheckType(IntPtr L, int pos)
	{
		return TypeChecker.CheckEnumType(typeof(UnityEngine.FontStyle), L, pos);
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Normal(IntPtr L)
	{
		ToLua.Push(L, (Enum)UnityEngine.FontStyle.Normal);
		// The return value is the number of results left on the Lua stack.
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Bold(IntPtr L)
	{
		ToLua.Push(L, (Enum)UnityEngine.FontStyle.Bold);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Italic(IntPtr L)
	{
		ToLua.Push(L, (Enum)UnityEngine.FontStyle.Italic);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_BoldAndItalic(IntPtr L)
	{
		ToLua.Push(L, (Enum)UnityEngine.FontStyle.BoldAndItalic);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// The int cast truncates the Lua number, so 1.9 becomes 1. Any int is then cast to
		// FontStyle without a range check.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		UnityEngine.FontStyle o = (UnityEngine.FontStyle)arg0;
		ToLua.Push(L, (Enum)o);
		return 1;
	}
}
