// Stand-in for tolua's marshalling layer (LuaInterface): ToLua push/check/to, TypeChecker, the TypeTraits/StackTraits/
// DelegateTraits hooks that DelegateFactory and the wraps fill in, LuaDelegate, and EventObject for += / -= on events.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LuaInterface
{
    public static class ToLua
    {
        const int REG = LuaIndexes.LUA_REGISTRYINDEX;

        public static void Push(IntPtr L, object o)
        {
            switch (o)
            {
                case null: LuaDLL.lua_pushnil(L); break;
                case string s: LuaDLL.lua_pushstring(L, s); break;
                case bool b: LuaDLL.lua_pushboolean(L, b); break;
                case Enum e: LuaState.GetChecked(L).PushEnum(L, e); break;
                case double d: LuaDLL.lua_pushnumber(L, d); break;
                case float f: LuaDLL.lua_pushnumber(L, f); break;
                case decimal m: LuaDLL.lua_pushnumber(L, (double)m); break;
                case IConvertible c when o.GetType().IsPrimitive && !(o is char): LuaDLL.lua_pushinteger(L, c.ToInt64(CultureInfo.InvariantCulture)); break;
                case byte[] bytes: LuaDLL.lua_pushlstring(L, bytes); break;
                case LuaBaseRef r: r.PushRef(L); break;
                case Delegate dg: Push(L, dg); break;
                default: LuaState.GetChecked(L).PushObject(L, o); break;
            }
        }

        public static void Push(IntPtr L, Enum e) { Push(L, (object)e); }
        public static void Push(IntPtr L, byte[] buffer)
        {
            if (buffer == null) LuaDLL.lua_pushnil(L); else LuaDLL.lua_pushlstring(L, buffer);
        }

        /// <summary>A delegate built from a Lua function goes back as that function; any other delegate as userdata.</summary>
        public static void Push(IntPtr L, Delegate d)
        {
            if (d == null) LuaDLL.lua_pushnil(L);
            else if (d.Target is LuaDelegate ld && ld.func != null && d.GetInvocationList().Length == 1) ld.func.PushRef(L);
            else LuaState.GetChecked(L).PushObject(L, d);
        }

        public static void PushObject(IntPtr L, object o)
        {
            LuaState.GetChecked(L).PushObject(L, o);
        }

        public static void PushValue<T>(IntPtr L, T v) where T : struct
        {
            LuaState.GetChecked(L).PushObject(L, v);
        }

        internal static object ToVarObject(IntPtr L, int pos)
        {
            switch ((LuaTypes)LuaDLL.lua_type(L, pos))
            {
                case LuaTypes.LUA_TBOOLEAN: return LuaDLL.lua_toboolean(L, pos);
                case LuaTypes.LUA_TNUMBER: return LuaDLL.lua_tonumber(L, pos);
                case LuaTypes.LUA_TSTRING: return LuaDLL.lua_tostring(L, pos);
                case LuaTypes.LUA_TTABLE: return new LuaTable(Ref(L, pos), LuaState.GetChecked(L));
                case LuaTypes.LUA_TFUNCTION: return new LuaFunction(Ref(L, pos), LuaState.GetChecked(L));
                case LuaTypes.LUA_TTHREAD: return new LuaThread(Ref(L, pos), LuaState.GetChecked(L));
                case LuaTypes.LUA_TUSERDATA:
                    LuaState s = LuaState.GetChecked(L);
                    return s.GetObject(s.ReadHandle(L, pos));
                default: return null;
            }
        }

        static int Ref(IntPtr L, int pos)
        {
            LuaDLL.lua_pushvalue(L, pos);
            return LuaDLL.luaL_ref(L, REG);
        }

        public static object ToObject(IntPtr L, int pos)
        {
            return ToVarObject(L, pos);
        }

        static LuaException ArgError(IntPtr L, int pos, string expected)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", pos, expected, LuaTypeName(L, pos)));
        }

        static string LuaTypeName(IntPtr L, int pos)
        {
            if (LuaDLL.lua_type(L, pos) == (int)LuaTypes.LUA_TUSERDATA)
            {
                object o = ToVarObject(L, pos);
                if (o != null) return o.GetType().FullName;
            }
            return LuaDLL.luaL_typename(L, pos);
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count) throw new LuaException(string.Format("no overload for method takes '{0}' arguments (expected {1})", n, count));
        }

        public static object CheckObject(IntPtr L, int pos, Type t)
        {
            LuaTypes lt = (LuaTypes)LuaDLL.lua_type(L, pos);
            if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
            {
                if (t.IsValueType) throw ArgError(L, pos, t.FullName);
                return null;
            }
            if (lt == LuaTypes.LUA_TUSERDATA)
            {
                object o = ToVarObject(L, pos);
                if (o != null && t.IsInstanceOfType(o)) return o;
            }
            else if (lt == LuaTypes.LUA_TNUMBER && t.IsEnum)
            {
                return Enum.ToObject(t, (long)LuaDLL.lua_tonumber(L, pos));
            }
            throw ArgError(L, pos, t.FullName);
        }

        public static object CheckObject<T>(IntPtr L, int pos)
        {
            return CheckObject(L, pos, typeof(T));
        }

        public static string CheckString(IntPtr L, int pos)
        {
            switch ((LuaTypes)LuaDLL.lua_type(L, pos))
            {
                case LuaTypes.LUA_TNIL: return null;
                case LuaTypes.LUA_TSTRING:
                case LuaTypes.LUA_TNUMBER:
                    return LuaDLL.lua_tostring(L, pos);
                case LuaTypes.LUA_TUSERDATA:
                    if (ToVarObject(L, pos) is string s) return s;
                    break;
            }
            throw ArgError(L, pos, "string");
        }

        public static byte[] CheckByteBuffer(IntPtr L, int pos)
        {
            switch ((LuaTypes)LuaDLL.lua_type(L, pos))
            {
                case LuaTypes.LUA_TNIL: return null;
                case LuaTypes.LUA_TSTRING: return LuaDLL.lua_tobytes(L, pos);
                case LuaTypes.LUA_TUSERDATA:
                    if (ToVarObject(L, pos) is byte[] b) return b;
                    break;
            }
            throw ArgError(L, pos, "byte[]");
        }

        static T[] CheckArray<T>(IntPtr L, int pos, Func<int, T> item)
        {
            LuaTypes lt = (LuaTypes)LuaDLL.lua_type(L, pos);
            if (lt == LuaTypes.LUA_TNIL) return null;
            if (lt == LuaTypes.LUA_TUSERDATA && ToVarObject(L, pos) is T[] arr) return arr;
            if (lt != LuaTypes.LUA_TTABLE) throw ArgError(L, pos, typeof(T).Name + "[]");
            if (pos < 0 && pos > REG) pos = LuaDLL.lua_gettop(L) + pos + 1;
            int n = (int)LuaDLL.lua_rawlen(L, pos);
            T[] a = new T[n];
            for (int i = 0; i < n; i++)
            {
                LuaDLL.lua_rawgeti(L, pos, i + 1);
                int top = LuaDLL.lua_gettop(L);
                try
                {
                    a[i] = item(top);
                }
                catch (LuaException)
                {
                    throw new LuaException(string.Format("bad argument #{0} ({1}[] expected, item {2} is {3})", pos, typeof(T).Name, i + 1, LuaTypeName(L, top)));
                }
                finally
                {
                    LuaDLL.lua_settop(L, top - 1);
                }
            }
            return a;
        }

        public static T[] CheckNumberArray<T>(IntPtr L, int pos)
        {
            return CheckArray(L, pos, i => (T)Convert.ChangeType(LuaDLL.luaL_checknumber(L, i), typeof(T), CultureInfo.InvariantCulture));
        }

        public static string[] CheckStringArray(IntPtr L, int pos)
        {
            return CheckArray(L, pos, i => CheckString(L, i));
        }

        public static LuaTable CheckLuaTable(IntPtr L, int pos)
        {
            LuaTypes lt = (LuaTypes)LuaDLL.lua_type(L, pos);
            if (lt == LuaTypes.LUA_TNIL) return null;
            if (lt != LuaTypes.LUA_TTABLE) throw ArgError(L, pos, "table");
            return (LuaTable)ToVarObject(L, pos);
        }

        public static Delegate CheckDelegate(Type t, IntPtr L, int pos)
        {
            switch ((LuaTypes)LuaDLL.lua_type(L, pos))
            {
                case LuaTypes.LUA_TNIL: return null;
                case LuaTypes.LUA_TFUNCTION: return LuaState.GetChecked(L).GetDelegate(t, L, pos);
                case LuaTypes.LUA_TUSERDATA:
                    object o = ToVarObject(L, pos);
                    if (o is Delegate d && t.IsInstanceOfType(d)) return d;
                    break;
            }
            throw ArgError(L, pos, t.FullName);
        }

        public static T CheckDelegate<T>(IntPtr L, int pos) where T : Delegate
        {
            return (T)CheckDelegate(typeof(T), L, pos);
        }

        /// <summary>The value at pos converted to t (numbers, enums, strings, delegates from Lua functions, objects).</summary>
        internal static object CheckValue(IntPtr L, int pos, Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return CheckDelegate(t, L, pos);
            object o = ToVarObject(L, pos);
            if (o == null) return t.IsValueType && t != typeof(void) ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(o)) return o;
            if (t.IsEnum && o is double d) return Enum.ToObject(t, (long)d);
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            if (o is IConvertible && (u.IsPrimitive || u == typeof(string) || u == typeof(decimal)))
            {
                try
                {
                    return Convert.ChangeType(o, u, CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                }
            }
            throw ArgError(L, pos, t.FullName);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            object o = ToVarObject(L, 1);
            LuaDLL.lua_pushstring(L, o != null ? o.ToString() : "null");
            return 1;
        }

        /// <summary>Drops the object of the userdata at 1 from the object table; the userdata then holds nothing.</summary>
        public static void Destroy(IntPtr L)
        {
            LuaState.GetChecked(L).DestroyUserData(L, 1);
        }

        /// <summary>Writes a changed value-type copy back into the userdata at pos.</summary>
        public static void SetBack(IntPtr L, int pos, object o)
        {
            LuaState s = LuaState.GetChecked(L);
            s.SetObject(s.ReadHandle(L, pos), o);
        }
    }

    public static class TypeChecker
    {
        public static bool CheckEnumType(Type t, IntPtr L, int pos)
        {
            if (LuaDLL.lua_type(L, pos) != (int)LuaTypes.LUA_TUSERDATA) return false;
            object o = ToLua.ToVarObject(L, pos);
            return o != null && o.GetType() == t;
        }

        public static bool CheckType(IntPtr L, Type t, int pos)
        {
            switch ((LuaTypes)LuaDLL.lua_type(L, pos))
            {
                case LuaTypes.LUA_TNIL: return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
                case LuaTypes.LUA_TBOOLEAN: return t == typeof(bool) || t == typeof(object);
                case LuaTypes.LUA_TNUMBER: return (t.IsPrimitive && t != typeof(bool)) || t.IsEnum || t == typeof(decimal) || t == typeof(object);
                case LuaTypes.LUA_TSTRING: return t == typeof(string) || t == typeof(byte[]) || t == typeof(object);
                case LuaTypes.LUA_TTABLE: return t == typeof(LuaTable) || t.IsArray || t == typeof(object);
                case LuaTypes.LUA_TFUNCTION: return t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t) || t == typeof(object);
                case LuaTypes.LUA_TUSERDATA:
                    object o = ToLua.ToVarObject(L, pos);
                    return o != null && t.IsInstanceOfType(o);
                default: return t == typeof(object);
            }
        }
    }

    public static class TypeTraits<T>
    {
        public static Func<IntPtr, int, bool> Check = (L, pos) => TypeChecker.CheckType(L, typeof(T), pos);

        public static void Init(Func<IntPtr, int, bool> check)
        {
            if (check != null) Check = check;
        }
    }

    public static class StackTraits<T>
    {
        public static Action<IntPtr, T> Push = (L, v) => ToLua.Push(L, (object)v);
    }

    /// <summary>DelegateFactory registers here how each delegate type is made from a Lua function (and an optional self table).</summary>
    public static class DelegateTraits<T>
    {
        public static void Init(Func<LuaFunction, LuaTable, bool, T> func)
        {
            DelegateTraits.creators[typeof(T)] = (f, self) => (Delegate)(object)func(f, self, self != null);
        }
    }

    static class DelegateTraits
    {
        internal static readonly Dictionary<Type, Func<LuaFunction, LuaTable, Delegate>> creators = new Dictionary<Type, Func<LuaFunction, LuaTable, Delegate>>();

        internal static Delegate Create(Type t, LuaFunction func)
        {
            if (!creators.TryGetValue(t, out Func<LuaFunction, LuaTable, Delegate> c)) throw new LuaException("delegate type " + t.FullName + " is not registered in DelegateFactory");
            return c(func, null);
        }
    }

    /// <summary>Base of the generated classes whose methods call a Lua function (func, with self as first argument when set).</summary>
    public class LuaDelegate
    {
        public LuaFunction func = null;
        public LuaTable self = null;

        public LuaDelegate(LuaFunction func)
        {
            this.func = func;
        }

        public LuaDelegate(LuaFunction func, LuaTable self)
        {
            this.func = func;
            this.self = self;
        }

        public virtual void Dispose()
        {
            if (func != null) func.Dispose();
            if (self != null) self.Dispose();
            func = null;
            self = null;
        }
    }

    public enum EventOp
    {
        None = 0,
        Add = 1,
        Sub = 2,
    }

    /// <summary>What Lua's event + func / event - func yields; the event's setter reads op and func.</summary>
    public class EventObject
    {
        public EventOp op = EventOp.None;
        public Delegate func = null;
        public Type type;

        public EventObject(Type t)
        {
            type = t;
        }
    }
}
