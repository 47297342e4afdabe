// Stand-in for tolua's Lua references (LuaInterface): LuaBaseRef, LuaFunction, LuaTable, LuaThread held in the registry.
// A Lua error inside a call comes back as a LuaException (protected call) and leaves the state usable.
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public abstract class LuaBaseRef : IDisposable
    {
        protected int reference = -1;
        protected LuaState luaState;

        protected LuaBaseRef(int reference, LuaState state)
        {
            this.reference = reference;
            luaState = state;
        }

        ~LuaBaseRef()
        {
            if (IsAlive) luaState.pendingUnrefs.Enqueue(reference);
        }

        public bool IsAlive
        {
            get { return reference > 0 && luaState != null && luaState.L != IntPtr.Zero; }
        }

        public LuaState GetLuaState()
        {
            return luaState;
        }

        public virtual void Dispose()
        {
            if (IsAlive) LuaDLL.luaL_unref(luaState.L, LuaIndexes.LUA_REGISTRYINDEX, reference);
            reference = -1;
            GC.SuppressFinalize(this);
        }

        internal IntPtr MainL()
        {
            if (!IsAlive) throw new LuaException("the Lua reference  is disposed or its LuaState is closed");
            return luaState.L;
        }

        internal void PushRef(IntPtr L)
        {
            MainL();
            LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, reference);
        }
    }

    public class LuaFunction : LuaBaseRef
    {
        public LuaFunction(int reference, LuaState state) : base(reference, state) { }

        int Begin(IntPtr L, int nargs)
        {
            if (LuaDLL.lua_checkstack(L, nargs + 4) == 0) throw new LuaException("Lua stack overflow");
            int top = LuaDLL.lua_gettop(L);
            luaState.PushHelper(L, "tb");
            PushRef(L);
            return top;
        }

        static void Exec(IntPtr L, int top, int nargs)
        {
            if (LuaDLL.lua_pcall(L, nargs, LuaDLL.LUA_MULTRET, top + 1) != 0)
            {
                string msg = LuaDLL.lua_tostring(L, -1) ?? "(error object is a " + LuaDLL.luaL_typename(L, -1) + " value)";
                LuaDLL.lua_settop(L, top);
                throw new LuaException(msg);
            }
        }

        static void PushArgs(IntPtr L, object[] args)
        {
            if (args == null) return;
            for (int i = 0; i < args.Length; i++) ToLua.Push(L, args[i]);
        }

        public void Call(params object[] args)
        {
            IntPtr L = MainL();
            int top = Begin(L, args == null ? 0 : args.Length);
            PushArgs(L, args);
            Exec(L, top, args == null ? 0 : args.Length);
            LuaDLL.lua_settop(L, top);
        }

        public object[] LazyCall(params object[] args)
        {
            IntPtr L = MainL();
            int top = Begin(L, args == null ? 0 : args.Length);
            PushArgs(L, args);
            Exec(L, top, args == null ? 0 : args.Length);
            List<object> list = new List<object>();
            for (int i = top + 2; i <= LuaDLL.lua_gettop(L); i++) list.Add(ToLua.ToVarObject(L, i));
            LuaDLL.lua_settop(L, top);
            return list.ToArray();
        }
    }

    public class LuaTable : LuaBaseRef
    {
        public LuaTable(int reference, LuaState state) : base(reference, state) { }

        object GetValue(object key)
        {
            IntPtr L = MainL();
            int top = LuaDLL.lua_gettop(L);
            luaState.PushHelper(L, "get");
            PushRef(L);
            ToLua.Push(L, key);
            luaState.PCall(L, 2, 1, false);
            object o = ToLua.ToVarObject(L, -1);
            LuaDLL.lua_settop(L, top);
            return o;
        }

        public object this[int key]
        {
            get { return GetValue(key); }
        }

        public LuaFunction GetLuaFunction(string key)
        {
            return GetValue(key) as LuaFunction;
        }

        public object[] ToArray()
        {
            IntPtr L = MainL();
            PushRef(L);
            int n = (int)LuaDLL.lua_rawlen(L, -1);
            object[] a = new object[n];
            for (int i = 1; i <= n; i++)
            {
                LuaDLL.lua_rawgeti(L, -1, i);
                a[i - 1] = ToLua.ToVarObject(L, -1);
                LuaDLL.lua_pop(L, 1);
            }
            LuaDLL.lua_pop(L, 1);
            return a;
        }
    }

    /// <summary>
    /// In this stub the thread reference is internal and has no members of its own, so C# can only
    /// hold it and dispose it. tolua's public LuaThread also lets C# resume the coroutine.
    /// </summary>
    class LuaThread : LuaBaseRef
    {
        public LuaThread(int reference, LuaState state) : base(reference, state) { }
    }
}
