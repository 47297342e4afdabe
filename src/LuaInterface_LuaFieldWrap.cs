/*
 * Binds LuaField to Lua with Get and Set methods. Both take the object from stack slot 1 and leave
 * reading or writing the Lua stack to LuaField itself. Exceptions are turned into Lua errors.
 */
using System;
using LuaInterface;
using UnityEngine;

public class LuaInterface_LuaFieldWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(LuaInterface.LuaField), typeof(System.Object), null);
        L.RegFunction("Get", Get);
        L.RegFunction("Set", Set);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Get(IntPtr L)
    {
        try
        {
            LuaInterface.LuaField obj = (LuaInterface.LuaField)ToLua.CheckObject(L, 1, typeof(LuaInterface.LuaField));
            // The returned count is the number of values Get pushed for Lua.
            return obj.Get(L);
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Set(IntPtr L)
    {
        try
        {
            LuaInterface.LuaField obj = (LuaInterface.LuaField)ToLua.CheckObject(L, 1, typeof(LuaInterface.LuaField));
            return obj.Set(L);
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
