/*
 * Registers ProjectManager with the Lua state as a class deriving from MonoBehaviour. It exposes
 * GameInitOK, a string conversion, and two read-only fields. Each static function follows the
 * ToLua convention: it reads arguments from the Lua stack, pushes results and returns how many it
 * pushed. Any exception is turned into a Lua error instead of escaping into native code.
 */
using System;
using LuaInterface;

/// <summary>
/// Lua binding for the ProjectManager members the Lua entry script uses.
/// </summary>
public class ProjectManagerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(ProjectManager), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("GameInitOK", GameInitOK);
        L.RegFunction("__tostring", ToLua.op_ToString);
        // A null setter makes the field read-only from Lua.
        L.RegVar("Instance", get_Instance, null);
        L.RegVar("m_SoundManager", get_m_SoundManager, null);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GameInitOK(IntPtr L)
    {
        try
        {
            // Lua calls this with a colon, so argument 1 is the ProjectManager and argument 2 the
            // table.
            ToLua.CheckArgsCount(L, 2);
            ProjectManager obj = (ProjectManager)ToLua.CheckObject(L, 1, typeof(ProjectManager));
            LuaTable table = ToLua.CheckLuaTable(L, 2);
            obj.GameInitOK(table);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Instance(IntPtr L)
    {
        try
        {
            ToLua.PushObject(L, ProjectManager.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_m_SoundManager(IntPtr L)
    {
        // Declared outside the try so the handler can pass the object it read, possibly null,
        // along with the nil-index message.
        object o = null;
        try
        {
            o = ToLua.ToObject(L, 1);
            ProjectManager obj = (ProjectManager)o;
            ToLua.PushObject(L, obj.m_SoundManager);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_SoundManager on a nil value");
        }
    }
}
