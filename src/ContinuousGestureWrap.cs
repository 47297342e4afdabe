/*
 * Registers ContinuousGesture with Lua as a subclass of Gesture, adding tostring and a read-only
 * Phase property whose getter reads the instance from stack slot 1 and pushes its phase as an
 * enum.
 */
using System;
using LuaInterface;

public class ContinuousGestureWrap {
	public ContinuousGestureWrap() {
	}
	
	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(ContinuousGesture), typeof(Gesture), null);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("Phase", get_Phase, null);
		L.EndClass();
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Phase(IntPtr L) {
		object o = null;
		
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			ContinuousGesture obj = (ContinuousGesture)o;
			ContinuousGesturePhase ret = obj.Phase;
			LuaInterface.ToLua.Push(L, (System.Enum)ret);
			return(1);
		} 
		catch(System.Exception e) {
			// A nil or wrong-typed argument throws on the cast or property read, and that
			// exception is reported as a Lua error.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Phase on a nil value");
		}
	}
}
