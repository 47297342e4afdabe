/*
 * Lets Lua scripts create VectorOptions values and read or write their axisConstraint and snapping
 * fields through getter/setter pairs bound in Register. Each accessor takes the target from Lua
 * stack slot 1 and casts it to VectorOptions. Setters change the cast value, then call SetBack to
 * store it back into slot 1. Any exception is routed to toluaL_exception with a nil-index message.
 */
using System;
using LuaInterface;

public class DG_Tweening_Plugins_Options_VectorOptionsWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DG.Tweening.Plugins.Options.VectorOptions), null);
		L.RegFunction("New", _CreateDG_Tweening_Plugins_Options_VectorOptions);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("axisConstraint", get_axisConstraint, set_axisConstraint);
		L.RegVar("snapping", get_snapping, set_snapping);
		L.EndClass();
	}

	/// <summary>
	/// Takes no arguments from Lua and returns one default-initialized VectorOptions.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int _CreateDG_Tweening_Plugins_Options_VectorOptions(IntPtr L)
	{
		var arg0 = new DG.Tweening.Plugins.Options.VectorOptions();
		ToLua.PushValue(L, arg0);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int get_axisConstraint(IntPtr L)
	{
		// Declared outside the try so the catch can pass whatever was read, still null if reading
		// failed, to toluaL_exception.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			var obj = (DG.Tweening.Plugins.Options.VectorOptions)o;
			var ret = obj.axisConstraint;
			// The cast to Enum selects the enum overload of Push.
			ToLua.Push(L, (Enum)ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index axisConstraint on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int get_snapping(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			var obj = (DG.Tweening.Plugins.Options.VectorOptions)o;
			var ret = obj.snapping;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index snapping on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int set_axisConstraint(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			var obj = (DG.Tweening.Plugins.Options.VectorOptions)o;
			// Argument 2 is checked against the AxisConstraint type before the cast.
			DG.Tweening.AxisConstraint arg0 = (DG.Tweening.AxisConstraint)ToLua.CheckObject(L, 2, typeof(DG.Tweening.AxisConstraint));
			obj.axisConstraint = arg0;
			// Without this write-back, the new value set on obj would not reach slot 1; the setter
			// returns no values.
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index axisConstraint on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int set_snapping(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			var obj = (DG.Tweening.Plugins.Options.VectorOptions)o;
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.snapping = arg0;
			ToLua.SetBack(L, 1, obj);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index snapping on a nil value");
		}
	}
}
