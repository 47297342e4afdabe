// Stand-in for tolua's LuaState (LuaInterface): one Lua 5.4 state (KeraLua), class registration with metatables,
// C# objects kept in a handle table and pushed as userdata, dotted lookups, files through LuaFileUtils.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        internal const string ErrorKey = "tolua_E";
        const int REG = LuaIndexes.LUA_REGISTRYINDEX;

        const string Boot = @"
local E, gc, loadfile, getfield, getmethod, getctor = ...
local rawget, rawset, rawequal, error, type, tostring = rawget, rawset, rawequal, error, type, tostring
local function chk(a, ...)
    if rawequal(a, E) then error((...), 0) end
    return a, ...
end
local function wrap(f) return function(...) return chk(f(...)) end end
local function index(c)
    return function(t, k)
        local x = c
        while x do
            local v = rawget(x, k)
            if v ~= nil then return v end
            local g = rawget(x, '.get')[k]
            if g then return g(t) end
            x = rawget(x, '.base')
        end
    end
end
local function newindex(c)
    return function(t, k, v)
        local x = c
        while x do
            local s = rawget(x, '.set')[k]
            if s then s(t, v) return end
            if rawget(x, '.get')[k] then error(""property '"" .. tostring(k) .. ""' is read-only"", 2) end
            x = rawget(x, '.base')
        end
        if type(t) == 'table' then rawset(t, k, v) else error(""field or property '"" .. tostring(k) .. ""' does not exist"", 2) end
    end
end
local H = {}
H.wrap = wrap
function H.module(path)
    local t = _G
    for p in string.gmatch(path, '[^%.]+') do
        local n = rawget(t, p)
        if type(n) ~= 'table' then n = {} rawset(t, p, n) end
        t = n
    end
    return t
end
function H.class(path, name, full, ctor)
    local m = H.module(path)
    local c = rawget(m, name)
    if type(c) ~= 'table' or not rawget(c, '.tolua') then c = {} rawset(m, name, c) end
    rawset(c, '.tolua', true) rawset(c, '.name', full) rawset(c, '.get', {}) rawset(c, '.set', {})
    rawset(c, '__index', index(c)) rawset(c, '__newindex', newindex(c)) rawset(c, '__gc', gc)
    local mt = { __index = rawget(c, '__index'), __newindex = rawget(c, '__newindex') }
    if ctor then local w = wrap(ctor) mt.__call = function(_, ...) return w(...) end end
    setmetatable(c, mt)
    return c
end
function H.reg(c, name, f) rawset(c, name, wrap(f)) end
function H.regvar(c, name, g, s)
    if g then rawget(c, '.get')[name] = wrap(g) end
    if s then rawget(c, '.set')[name] = wrap(s) end
end
function H.setbase(c, b) rawset(c, '.base', b) end
function H.get(t, k) return t[k] end
function H.path(p)
    local v = _G
    for s in string.gmatch(p, '[^%.]+') do
        if type(v) ~= 'table' then return nil end
        v = v[s]
    end
    return v
end
function H.setpath(p, v)
    local parent, key = string.match(p, '^(.*)%.([^%.]+)$')
    if parent then H.path(parent)[key] = v else _G[p] = v end
end
function H.beat(name, dt) local b = rawget(_G, name) if b ~= nil then b(dt) end end
function H.tb(msg)
    msg = tostring(msg)
    if string.find(msg, 'stack traceback:', 1, true) then return msg end
    return debug.traceback(msg, 2)
end
function H.reload(name) package.loaded[name] = nil return require(name) end
local searcher = function(name)
    local f, p, bad = chk(loadfile(name))
    if f then return f, p end
    if bad then error(p, 0) end
    return p
end
function H.start() if package.searchers[2] ~= searcher then table.insert(package.searchers, 2, searcher) end end
tolua = { getfield = wrap(getfield), getmethod = wrap(getmethod), getconstructor = wrap(getctor) }
return H
";

        static readonly Dictionary<long, LuaState> states = new Dictionary<long, LuaState>();
        static readonly Dictionary<LuaCSFunction, IntPtr> fnPtrs = new Dictionary<LuaCSFunction, IntPtr>();
        static readonly List<Delegate> keepAlive = new List<Delegate>();
        static long nextId;

        public IntPtr L;
        KeraLua.Lua lua;
        readonly long id;
        readonly int helpers, uboxRef, plainMetaRef;
        readonly List<object> objects = new List<object>();
        readonly Stack<int> freeHandles = new Stack<int>();
        readonly Dictionary<object, int> refHandles = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<object, int> enumHandles = new Dictionary<object, int>();
        readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
        readonly Dictionary<Type, Type> declaredBases = new Dictionary<Type, Type>();
        readonly Dictionary<Type, int> metaCache = new Dictionary<Type, int>();
        readonly Dictionary<(Type, IntPtr), Delegate> delegates = new Dictionary<(Type, IntPtr), Delegate>();
        internal readonly ConcurrentQueue<int> pendingUnrefs = new ConcurrentQueue<int>();
        readonly List<string> modules = new List<string>();
        int curClass = -1;

        public LuaState()
        {
            lua = new KeraLua.Lua(true);
            L = lua.Handle;
            lock (states)
            {
                id = ++nextId;
                states[id] = this;
            }
            LuaDLL.lua_pushinteger(L, id);
            LuaDLL.lua_setfield(L, REG, "tolua_id");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_setfield(L, REG, ErrorKey);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "v");
            LuaDLL.lua_setfield(L, -2, "__mode");
            LuaDLL.lua_setmetatable(L, -2);
            uboxRef = LuaDLL.luaL_ref(L, REG);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushboolean(L, true);
            LuaDLL.lua_setfield(L, -2, ".tolua");
            PushFunction(L, Gc);
            LuaDLL.lua_setfield(L, -2, "__gc");
            plainMetaRef = LuaDLL.luaL_ref(L, REG);
            if (LuaDLL.luaL_loadbuffer(L, Encoding.UTF8.GetBytes(Boot), "=tolua") != 0) throw new LuaException(LuaDLL.lua_tostring(L, -1));
            LuaDLL.lua_getfield(L, REG, ErrorKey);
            PushFunction(L, Gc);
            PushFunction(L, LoadFileFunc);
            PushFunction(L, LuaField.Create);
            PushFunction(L, LuaMethod.Create);
            PushFunction(L, LuaConstructor.Create);
            PCall(L, 6, 1, false);
            helpers = LuaDLL.luaL_ref(L, REG);
        }

        internal static LuaState Get(IntPtr L)
        {
            LuaDLL.lua_getfield(L, REG, "tolua_id");
            long key = LuaDLL.lua_tointeger(L, -1);
            LuaDLL.lua_pop(L, 1);
            lock (states)
            {
                states.TryGetValue(key, out LuaState s);
                return s;
            }
        }

        internal static LuaState GetChecked(IntPtr L)
        {
            LuaState s = Get(L);
            if (s == null) throw new LuaException("no LuaState for this lua_State");
            return s;
        }

        internal static void Log(string msg)
        {
            UnityEngine.Debug.LogWarning(msg);
        }

        /// <summary>Pushes a C# function: exceptions that escape it become the error marker, never a Lua error raised from C#.</summary>
        internal static void PushFunction(IntPtr L, LuaCSFunction f)
        {
            IntPtr p;
            lock (fnPtrs)
            {
                if (!fnPtrs.TryGetValue(f, out p))
                {
                    LuaCSFunction safe = l =>
                    {
                        try
                        {
                            return f(l);
                        }
                        catch (Exception e)
                        {
                            try { return LuaDLL.toluaL_exception(l, e); } catch { return 0; }
                        }
                    };
                    keepAlive.Add(safe);
                    p = Marshal.GetFunctionPointerForDelegate(safe);
                    fnPtrs[f] = p;
                }
            }
            LuaDLL.lua_pushcclosure(L, p, 0);
        }

        internal void PushHelper(IntPtr L, string name)
        {
            LuaDLL.lua_rawgeti(L, REG, helpers);
            LuaDLL.lua_getfield(L, -1, name);
            LuaDLL.lua_remove(L, -2);
        }

        /// <summary>Protected call of the function below the nargs arguments; a Lua error comes back as a LuaException.</summary>
        internal void PCall(IntPtr L, int nargs, int nresults, bool traceback)
        {
            int errIdx = 0;
            if (traceback)
            {
                errIdx = LuaDLL.lua_gettop(L) - nargs;
                PushHelper(L, "tb");
                LuaDLL.lua_insert(L, errIdx);
            }
            int status = LuaDLL.lua_pcall(L, nargs, nresults, errIdx);
            if (traceback) LuaDLL.lua_remove(L, errIdx);
            if (status != 0)
            {
                string msg = LuaDLL.lua_tostring(L, -1) ?? "(error object is a " + LuaDLL.luaL_typename(L, -1) + " value)";
                LuaDLL.lua_pop(L, 1);
                throw new LuaException(msg);
            }
        }

        void CheckAlive()
        {
            if (L == IntPtr.Zero) throw new LuaException("the LuaState has been disposed");
        }

        // ---- objects ----

        internal int ReadHandle(IntPtr L, int idx)
        {
            if (LuaDLL.lua_type(L, idx) != (int)LuaTypes.LUA_TUSERDATA) return -1;
            if (idx < 0 && idx > REG) idx = LuaDLL.lua_gettop(L) + idx + 1;
            if (LuaDLL.lua_getmetatable(L, idx) == 0) return -1;
            LuaDLL.lua_pushstring(L, ".tolua");
            LuaDLL.lua_rawget(L, -2);
            bool ours = LuaDLL.lua_toboolean(L, -1);
            LuaDLL.lua_pop(L, 2);
            return ours ? Marshal.ReadInt32(LuaDLL.lua_touserdata(L, idx)) : -1;
        }

        internal object GetObject(int h)
        {
            return h >= 0 && h < objects.Count ? objects[h] : null;
        }

        internal void SetObject(int h, object o)
        {
            if (h >= 0 && h < objects.Count) objects[h] = o;
        }

        internal void RemoveObject(int h)
        {
            if (h < 0 || h >= objects.Count) return;
            object o = objects[h];
            objects[h] = null;
            freeHandles.Push(h);
            if (o == null) return;
            Dictionary<object, int> map = o is Enum ? enumHandles : refHandles;
            if (map.TryGetValue(o, out int cur) && cur == h) map.Remove(o);
        }

        internal void DestroyUserData(IntPtr L, int idx)
        {
            int h = ReadHandle(L, idx);
            if (h < 0) return;
            RemoveObject(h);
            Marshal.WriteInt32(LuaDLL.lua_touserdata(L, idx), -1);
        }

        internal void PushObject(IntPtr L, object o)
        {
            if (o == null)
            {
                LuaDLL.lua_pushnil(L);
                return;
            }
            Type t = o.GetType();
            Dictionary<object, int> map = t.IsEnum ? enumHandles : t.IsValueType ? null : refHandles;
            if (map != null && map.TryGetValue(o, out int old))
            {
                LuaDLL.lua_rawgeti(L, REG, uboxRef);
                if (LuaDLL.lua_rawgeti(L, -1, old) == (int)LuaTypes.LUA_TUSERDATA)
                {
                    LuaDLL.lua_remove(L, -2);
                    return;
                }
                LuaDLL.lua_pop(L, 2);
            }
            int h;
            if (freeHandles.Count > 0)
            {
                h = freeHandles.Pop();
                objects[h] = o;
            }
            else
            {
                h = objects.Count;
                objects.Add(o);
            }
            if (map != null) map[o] = h;
            IntPtr ud = LuaDLL.lua_newuserdatauv(L, (UIntPtr)4, 0);
            Marshal.WriteInt32(ud, h);
            LuaDLL.lua_rawgeti(L, REG, MetaFor(t));
            LuaDLL.lua_setmetatable(L, -2);
            if (map != null)
            {
                LuaDLL.lua_rawgeti(L, REG, uboxRef);
                LuaDLL.lua_pushvalue(L, -2);
                LuaDLL.lua_rawseti(L, -2, h);
                LuaDLL.lua_pop(L, 1);
            }
        }

        /// <summary>A value of a registered enum goes as userdata (one per value), of any other enum as its number.</summary>
        internal void PushEnum(IntPtr L, Enum e)
        {
            if (MetaFor(e.GetType()) == plainMetaRef) LuaDLL.lua_pushinteger(L, Convert.ToInt64(e));
            else PushObject(L, e);
        }

        int MetaFor(Type t)
        {
            if (metaCache.TryGetValue(t, out int r)) return r;
            r = plainMetaRef;
            for (Type x = t; x != null; x = x.BaseType)
            {
                if (classes.TryGetValue(x, out int c))
                {
                    r = c;
                    break;
                }
            }
            metaCache[t] = r;
            return r;
        }

        internal Type TypeOfClassTable(IntPtr L, int idx)
        {
            foreach (KeyValuePair<Type, int> kv in classes)
            {
                LuaDLL.lua_rawgeti(L, REG, kv.Value);
                bool same = LuaDLL.lua_rawequal(L, -1, idx < 0 && idx > REG ? idx - 1 : idx) != 0;
                LuaDLL.lua_pop(L, 1);
                if (same) return kv.Key;
            }
            return null;
        }

        internal Delegate GetDelegate(Type t, IntPtr L, int idx)
        {
            IntPtr key = LuaDLL.lua_topointer(L, idx);
            if (delegates.TryGetValue((t, key), out Delegate d)) return d;
            LuaDLL.lua_pushvalue(L, idx);
            LuaFunction func = new LuaFunction(LuaDLL.luaL_ref(L, REG), this);
            d = DelegateTraits.Create(t, func);
            delegates[(t, key)] = d;
            return d;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int Gc(IntPtr L)
        {
            LuaState s = Get(L);
            if (s != null) s.RemoveObject(s.ReadHandle(L, 1));
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int LoadFileFunc(IntPtr L)
        {
            string name = LuaDLL.lua_tostring(L, 1).Replace('.', '/');
            LuaFileUtils files = LuaFileUtils.Instance;
            byte[] code = files.ReadFile(name);
            if (code == null)
            {
                LuaDLL.lua_pushnil(L);
                LuaDLL.lua_pushstring(L, "\n\tno file '" + name + ".lua' in the search paths");
                return 2;
            }
            string path = files.FindFile(name) ?? name;
            if (LuaDLL.luaL_loadbuffer(L, code, "@" + path) != 0)
            {
                string msg = LuaDLL.lua_tostring(L, -1);
                LuaDLL.lua_pop(L, 1);
                LuaDLL.lua_pushnil(L);
                LuaDLL.lua_pushstring(L, msg);
                LuaDLL.lua_pushboolean(L, true);
                return 3;
            }
            LuaDLL.lua_pushstring(L, path);
            return 2;
        }

        // ---- registration ----

        public void BeginModule(string name)
        {
            modules.Add(name);
        }

        public void EndModule()
        {
            if (modules.Count > 0) modules.RemoveAt(modules.Count - 1);
        }

        public void BeginClass(Type t, Type baseType, LuaCSFunction ctor = null)
        {
            CheckAlive();
            string path = string.Join(".", modules.FindAll(m => !string.IsNullOrEmpty(m)));
            if (path.Length == 0 && t.Namespace != null) path = t.Namespace;
            string name = t.Name;
            int tick = name.IndexOf('`');
            if (tick > 0) name = name.Substring(0, tick);
            PushHelper(L, "class");
            LuaDLL.lua_pushstring(L, path);
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_pushstring(L, t.FullName);
            if (ctor != null) PushFunction(L, ctor); else LuaDLL.lua_pushnil(L);
            PCall(L, 4, 1, false);
            if (classes.TryGetValue(t, out int old)) LuaDLL.luaL_unref(L, REG, old);
            curClass = LuaDLL.luaL_ref(L, REG);
            classes[t] = curClass;
            declaredBases[t] = baseType ?? t.BaseType;
        }

        public void EndClass()
        {
            metaCache.Clear();
            foreach (KeyValuePair<Type, int> kv in classes)
            {
                Type b = declaredBases[kv.Key];
                while (b != null && !classes.ContainsKey(b)) b = b.BaseType;
                PushHelper(L, "setbase");
                LuaDLL.lua_rawgeti(L, REG, kv.Value);
                if (b != null) LuaDLL.lua_rawgeti(L, REG, classes[b]); else LuaDLL.lua_pushnil(L);
                PCall(L, 2, 0, false);
            }
            curClass = -1;
        }

        public void BeginEnum(Type t)
        {
            BeginClass(t, null);
            RegFunction("__tostring", ToLua.op_ToString);
        }

        public void EndEnum()
        {
            EndClass();
        }

        void CheckClass()
        {
            CheckAlive();
            if (curClass < 0) throw new LuaException("Reg* outside BeginClass/EndClass");
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            CheckClass();
            PushHelper(L, "reg");
            LuaDLL.lua_rawgeti(L, REG, curClass);
            LuaDLL.lua_pushstring(L, name);
            PushFunction(L, func);
            PCall(L, 3, 0, false);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            CheckClass();
            PushHelper(L, "regvar");
            LuaDLL.lua_rawgeti(L, REG, curClass);
            LuaDLL.lua_pushstring(L, name);
            if (get != null) PushFunction(L, get); else LuaDLL.lua_pushnil(L);
            if (set != null) PushFunction(L, set); else LuaDLL.lua_pushnil(L);
            PCall(L, 4, 0, false);
        }

        // ---- running ----

        public void Start()
        {
            CheckAlive();
            PushHelper(L, "start");
            PCall(L, 0, 0, false);
            Collect();
        }

        public void OpenLibs(LuaCSFunction open)
        {
            CheckAlive();
            PushFunction(L, open);
            PCall(L, 0, 1, false);
        }

        public void LuaSetTop(int newTop)
        {
            LuaDLL.lua_settop(L, newTop);
        }

        public void LuaGetField(int idx, string key)
        {
            LuaDLL.lua_getfield(L, idx, key);
        }

        public void LuaSetField(int idx, string key)
        {
            LuaDLL.lua_setfield(L, idx, key);
        }

        public void AddSearchPath(string fullPath)
        {
            LuaFileUtils.Instance.AddSearchPath(fullPath);
        }

        public void DoString(string chunk, string chunkName = "LuaState.DoString")
        {
            CheckAlive();
            if (LuaDLL.luaL_loadbuffer(L, Encoding.UTF8.GetBytes(chunk), chunkName) != 0) ThrowTop();
            PCall(L, 0, 0, true);
        }

        public void DoFile(string fileName)
        {
            CheckAlive();
            LuaFileUtils files = LuaFileUtils.Instance;
            byte[] code = files.ReadFile(fileName);
            if (code == null) throw new LuaException("cannot open " + fileName + ": not found in the search paths");
            if (LuaDLL.luaL_loadbuffer(L, code, "@" + (files.FindFile(fileName) ?? fileName)) != 0) ThrowTop();
            PCall(L, 0, 0, true);
        }

        void ThrowTop()
        {
            string msg = LuaDLL.lua_tostring(L, -1);
            LuaDLL.lua_pop(L, 1);
            throw new LuaException(msg);
        }

        public void ReLoad(string moduleName)
        {
            CheckAlive();
            PushHelper(L, "reload");
            LuaDLL.lua_pushstring(L, moduleName);
            PCall(L, 1, 0, true);
        }

        void PushPath(string name)
        {
            CheckAlive();
            PushHelper(L, "path");
            LuaDLL.lua_pushstring(L, name);
            PCall(L, 1, 1, false);
        }

        /// <summary>
        /// Each call here looks up the dotted path again and returns a new LuaFunction with its own
        /// registry reference. tolua's LuaState instead keeps the functions it has handed out by
        /// name and returns the same live one on a repeated lookup.
        /// </summary>
        public LuaFunction GetFunction(string name, bool beLogMiss = true)
        {
            PushPath(name);
            if (LuaDLL.lua_type(L, -1) == (int)LuaTypes.LUA_TFUNCTION) return new LuaFunction(LuaDLL.luaL_ref(L, REG), this);
            LuaDLL.lua_pop(L, 1);
            if (beLogMiss) Log("Lua function " + name + " not exists");
            return null;
        }

        public LuaTable GetTable(string name, bool beLogMiss = true)
        {
            PushPath(name);
            if (LuaDLL.lua_type(L, -1) == (int)LuaTypes.LUA_TTABLE) return new LuaTable(LuaDLL.luaL_ref(L, REG), this);
            LuaDLL.lua_pop(L, 1);
            if (beLogMiss) Log("Lua table " + name + " not exists");
            return null;
        }

        public object this[string name]
        {
            get
            {
                PushPath(name);
                object o = ToLua.ToVarObject(L, -1);
                LuaDLL.lua_pop(L, 1);
                return o;
            }
            set
            {
                CheckAlive();
                PushHelper(L, "setpath");
                LuaDLL.lua_pushstring(L, name);
                ToLua.Push(L, value);
                PCall(L, 2, 0, false);
            }
        }

        internal void CallBeat(string name, float deltaTime)
        {
            PushHelper(L, "beat");
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_pushnumber(L, deltaTime);
            PCall(L, 2, 0, true);
        }

        /// <summary>Runs a chunk given one C# function as its argument; returns the function the chunk returns.</summary>
        internal LuaFunction LoadChunk(string code, string chunkName, LuaCSFunction arg)
        {
            CheckAlive();
            if (LuaDLL.luaL_loadbuffer(L, Encoding.UTF8.GetBytes(code), chunkName) != 0) ThrowTop();
            PushHelper(L, "wrap");
            PushFunction(L, arg);
            PCall(L, 1, 1, false);
            PCall(L, 1, 1, true);
            return new LuaFunction(LuaDLL.luaL_ref(L, REG), this);
        }

        public int LuaGC(LuaGCOptions what, int data = 0)
        {
            CheckAlive();
            return LuaDLL.lua_gc(L, (int)what, data);
        }

        /// <summary>Releases the references whose C# holders were collected (their finalizers only queue them).</summary>
        internal void Collect()
        {
            if (L == IntPtr.Zero) return;
            while (pendingUnrefs.TryDequeue(out int r)) LuaDLL.luaL_unref(L, REG, r);
        }

        public void Dispose()
        {
            if (L == IntPtr.Zero) return;
            lua.Dispose();
            lua = null;
            L = IntPtr.Zero;
            lock (states) states.Remove(id);
            objects.Clear();
            refHandles.Clear();
            enumHandles.Clear();
            delegates.Clear();
            classes.Clear();
            GC.SuppressFinalize(this);
        }
    }
}
