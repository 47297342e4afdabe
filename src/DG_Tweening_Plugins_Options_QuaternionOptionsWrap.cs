/*
 * Exposes the QuaternionOptions struct to Lua: Register opens a Lua class for the type and binds
 * New to a constructor that pushes a fresh default value, plus __tostring to the shared string
 * conversion.
 */
using System;
using LuaInterface;

public class DG_Tweening_Plugins_Options_QuaternionOptionsWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DG.Tweening.Plugins.Options.QuaternionOptions), null);
		L.RegFunction("New", _CreateDG_Tweening_Plugins_Options_QuaternionOptions);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int _CreateDG_Tweening_Plugins_Options_QuaternionOptions(IntPtr L)
	{
		var arg0 = new DG.Tweening.Plugins.Options.QuaternionOptions();
		ToLua.PushValue(L, arg0);
		return 1;
	}
}
