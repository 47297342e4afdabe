/*
 * Binds EventObject to Lua so that the + and - operators applied to it in Lua turn the right
 * operand into a delegate of the event's type. Each operator records that delegate with an add or
 * subtract operation on the same object and returns that object.
 */
using System;
using LuaInterface;
using UnityEngine;

public class LuaInterface_EventObjectWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(EventObject), typeof(System.Object), null);
        L.RegFunction("__add", op_Addition);
        L.RegFunction("__sub", op_Subtraction);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int op_Subtraction(IntPtr L)
    {
        try
        {
            EventObject obj = (EventObject)ToLua.CheckObject(L, 1, typeof(EventObject));
            // Argument 2 is converted to a delegate of obj.type. Repeated use overwrites func and
            // op on this one object rather than collecting several handlers.
            obj.func = ToLua.CheckDelegate(obj.type, L, 2);
            obj.op = EventOp.Sub;
            ToLua.Push(L, obj);
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int op_Addition(IntPtr L)
    {
        try
        {
            EventObject obj = (EventObject)ToLua.CheckObject(L, 1, typeof(EventObject));
            obj.func = ToLua.CheckDelegate(obj.type, L, 2);
            obj.op = EventOp.Add;
            ToLua.Push(L, obj);
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }

        return 1;
    }
}
