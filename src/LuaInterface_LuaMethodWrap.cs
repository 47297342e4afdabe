/*
 * Binds LuaMethod to Lua with Destroy and Call methods. Both take the object from stack slot 1,
 * and any C# exception is passed to toluaL_exception so it surfaces as a Lua error.
 */
using System;
using LuaInterface;
using UnityEngine;

public class LuaInterface_LuaMethodWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(LuaInterface.LuaMethod), typeof(System.Object), null);
        L.RegFunction("Destroy", Destroy);
        L.RegFunction("Call", Call);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Destroy(IntPtr L)
    {
        try
        {
            // Destroy accepts exactly one argument. It destroys the method object, then calls
            // ToLua.Destroy on the state, and returns no values.
            ToLua.CheckArgsCount(L, 1);
            LuaInterface.LuaMethod obj = (LuaInterface.LuaMethod)ToLua.CheckObject(L, 1, typeof(LuaInterface.LuaMethod));
            obj.Destroy();
            ToLua.Destroy(L);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Call(IntPtr L)
    {
        try
        {
            LuaInterface.LuaMethod obj = (LuaInterface.LuaMethod)ToLua.CheckObject(L, 1, typeof(LuaInterface.LuaMethod));
            // Returns the result count that LuaMethod.Call reports for the values it pushed.
            return obj.Call(L);
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
