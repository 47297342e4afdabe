// Stand-in for the LuaInterface native layer (tolua's LuaDLL): the lua_*/luaL_*/tolua_* calls the wraps make, over KeraLua's native Lua 5.4 (lua54).
// No call here raises a Lua error: argument checks throw LuaException, and toluaL_exception/luaL_throw hand the
// message to the Lua closure around each registered function, which calls error() on the Lua side.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace LuaInterface
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int LuaCSFunction(IntPtr luaState);

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type t) { }
    }

    public static class LuaIndexes
    {
        /// <summary>
        /// This is Lua 5.4's registry pseudo-index, not the -10000 that tolua's LuaIndexes uses for
        /// Lua 5.1.
        /// </summary>
        public const int LUA_REGISTRYINDEX = -1001000;
    }

    /// <summary>
    /// Only the first six options are here; tolua's LuaGCOptions also has LUA_GCSETPAUSE and
    /// LUA_GCSETSTEPMUL.
    /// </summary>
    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
    }

    enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    public class LuaException : Exception
    {
        public LuaException(string msg) : base(msg) { }
    }

    public static class LuaDLL
    {
        const string LIB = "lua54";
        internal const int LUA_MULTRET = -1;

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_gettop(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_settop(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_checkstack(IntPtr L, int n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushvalue(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rotate(IntPtr L, int idx, int n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushnil(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushnumber(IntPtr L, double n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushinteger(IntPtr L, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_pushboolean")] static extern void lua_pushboolean_(IntPtr L, int b);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_type(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_isnumber(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_isstring(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_isuserdata(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_toboolean")] static extern int lua_toboolean_(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern long lua_tointegerx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_touserdata(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_topointer(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_rawequal(IntPtr L, int a, int b);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern UIntPtr lua_rawlen(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_createtable(IntPtr L, int narr, int nrec);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_rawget(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rawset(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_rawgeti(IntPtr L, int idx, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rawseti(IntPtr L, int idx, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_getfield(IntPtr L, int idx, [MarshalAs(UnmanagedType.LPUTF8Str)] string k);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_setfield(IntPtr L, int idx, [MarshalAs(UnmanagedType.LPUTF8Str)] string k);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_getmetatable(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_setmetatable(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuv);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_gc(IntPtr L, int what, int data);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern int luaL_ref(IntPtr L, int t);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] internal static extern void luaL_unref(IntPtr L, int t, int r);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)] static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr size, [MarshalAs(UnmanagedType.LPUTF8Str)] string name, string mode);

        internal static void lua_pop(IntPtr L, int n) { lua_settop(L, -n - 1); }
        internal static void lua_insert(IntPtr L, int idx) { lua_rotate(L, idx, 1); }
        internal static void lua_remove(IntPtr L, int idx) { lua_rotate(L, idx, -1); lua_pop(L, 1); }
        internal static void lua_newtable(IntPtr L) { lua_createtable(L, 0, 0); }
        public static void lua_pushboolean(IntPtr L, bool b) { lua_pushboolean_(L, b ? 1 : 0); }
        internal static bool lua_toboolean(IntPtr L, int idx) { return lua_toboolean_(L, idx) != 0; }
        public static double lua_tonumber(IntPtr L, int idx) { return lua_tonumberx(L, idx, IntPtr.Zero); }
        /// <summary>
        /// Lua 5.4 gives 0 for a number with a fractional part, so 2.5 reads as 0, where a Lua 5.1
        /// build of tolua truncates it to 2.
        /// </summary>
        internal static long lua_tointeger(IntPtr L, int idx) { return lua_tointegerx(L, idx, IntPtr.Zero); }
        internal static int lua_pcall(IntPtr L, int nargs, int nresults, int errfunc) { return lua_pcallk(L, nargs, nresults, errfunc, IntPtr.Zero, IntPtr.Zero); }

        public static void lua_pushstring(IntPtr L, string s)
        {
            if (s == null)
            {
                lua_pushnil(L);
                return;
            }
            lua_pushlstring(L, Encoding.UTF8.GetBytes(s));
        }

        internal static void lua_pushlstring(IntPtr L, byte[] b)
        {
            lua_pushlstring(L, b, (UIntPtr)b.Length);
        }

        internal static byte[] lua_tobytes(IntPtr L, int idx)
        {
            IntPtr p = lua_tolstring(L, idx, out UIntPtr len);
            if (p == IntPtr.Zero) return null;
            byte[] b = new byte[(int)len];
            Marshal.Copy(p, b, 0, b.Length);
            return b;
        }

        internal static string lua_tostring(IntPtr L, int idx)
        {
            IntPtr p = lua_tolstring(L, idx, out UIntPtr len);
            return p == IntPtr.Zero ? null : Marshal.PtrToStringUTF8(p, (int)len);
        }

        internal static int luaL_loadbuffer(IntPtr L, byte[] buff, string name)
        {
            // Lua's luaL_loadbufferx, unlike luaL_loadfilex, does not skip a UTF-8 byte order
            // mark, so the three bytes are cut off here before the chunk is parsed.
            int skip = buff.Length >= 3 && buff[0] == 0xEF && buff[1] == 0xBB && buff[2] == 0xBF ? 3 : 0;
            if (skip > 0) buff = buff.AsSpan(skip).ToArray();
            return luaL_loadbufferx(L, buff, (UIntPtr)buff.Length, name, null);
        }

        internal static string luaL_typename(IntPtr L, int idx)
        {
            switch ((LuaTypes)lua_type(L, idx))
            {
                case LuaTypes.LUA_TNONE: return "no value";
                case LuaTypes.LUA_TNIL: return "nil";
                case LuaTypes.LUA_TBOOLEAN: return "boolean";
                case LuaTypes.LUA_TNUMBER: return "number";
                case LuaTypes.LUA_TSTRING: return "string";
                case LuaTypes.LUA_TTABLE: return "table";
                case LuaTypes.LUA_TFUNCTION: return "function";
                case LuaTypes.LUA_TTHREAD: return "thread";
                default: return "userdata";
            }
        }

        static LuaException ArgError(IntPtr L, int idx, string expected)
        {
            // The message leaves out the function name that Lua's own argument errors carry, as in
            // "bad argument #1 to 'f' (number expected, got nil)".
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", idx, expected, luaL_typename(L, idx)));
        }

        public static double luaL_checknumber(IntPtr L, int idx)
        {
            if (lua_isnumber(L, idx) == 0) throw ArgError(L, idx, "number");
            return lua_tonumber(L, idx);
        }

        public static bool luaL_checkboolean(IntPtr L, int idx)
        {
            if (lua_type(L, idx) != (int)LuaTypes.LUA_TBOOLEAN) throw ArgError(L, idx, "boolean");
            return lua_toboolean(L, idx);
        }

        /// <summary>Leaves the error marker and the message as the function's two results; the Lua closure around it raises the error.</summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, LuaState.ErrorKey);
            lua_pushstring(L, message ?? "error");
            return 2;
        }

        public static int toluaL_exception(IntPtr L, Exception e, object o = null, string msg = null)
        {
            if (o != null || msg == null)
            {
                Exception inner = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                msg = inner.Message;
            }
            return luaL_throw(L, msg);
        }

        /// <summary>Stand-ins for the native libraries no package serves here: each leaves an empty module table.</summary>
        public static int luaopen_pb(IntPtr L) { return OpenEmpty(L, "pb"); }
        public static int luaopen_lpeg(IntPtr L) { return OpenEmpty(L, "lpeg"); }
        public static int luaopen_socket_core(IntPtr L) { return OpenEmpty(L, "socket.core"); }
        public static int luaopen_cjson(IntPtr L) { return OpenEmpty(L, null); }
        public static int luaopen_cjson_safe(IntPtr L) { return OpenEmpty(L, null); }

        static int OpenEmpty(IntPtr L, string loadedName)
        {
            lua_newtable(L);
            if (loadedName != null)
            {
                lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "_LOADED");
                lua_pushstring(L, loadedName);
                lua_pushvalue(L, -3);
                lua_rawset(L, -3);
                lua_pop(L, 1);
            }
            return 1;
        }
    }
}
