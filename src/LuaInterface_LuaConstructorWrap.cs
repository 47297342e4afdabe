/*
 * Binds LuaConstructor to Lua with Call and Destroy methods. Each wrapper takes the object from
 * stack slot 1 and passes any C# exception to toluaL_exception, so it surfaces in Lua as an error.
 */
using System;
using LuaInterface;
using UnityEngine;

public class LuaInterface_LuaConstructorWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(LuaInterface.LuaConstructor), typeof(System.Object), null);
        L.RegFunction("Call", Call);
        L.RegFunction("Destroy", Destroy);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Call(IntPtr L)
    {
        try
        {
            LuaInterface.LuaConstructor obj = (LuaInterface.LuaConstructor)ToLua.CheckObject(L, 1, typeof(LuaInterface.LuaConstructor));
            // obj.Call reads its own arguments from the Lua stack and returns how many results it
            // pushed.
            return obj.Call(L);
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Destroy(IntPtr L)
    {
        try
        {
            // Destroy requires exactly one argument, the object itself, and returns no Lua values.
            ToLua.CheckArgsCount(L, 1);
            LuaInterface.LuaConstructor obj = (LuaInterface.LuaConstructor)ToLua.CheckObject(L, 1, typeof(LuaInterface.LuaConstructor));
            obj.Destroy();
            ToLua.Destroy(L);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
