// Stand-in for tolua's LuaLooper and LuaCoroutine (LuaInterface): the engine's frame beat handed to Lua, and Lua
// coroutines that wait on engine yields (WaitForSeconds, WaitForEndOfFrame, Yield) through a MonoBehaviour.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>Each frame calls the Lua globals UpdateBeat(deltaTime) and LateUpdateBeat(deltaTime) when Lua defines them.</summary>
    public class LuaLooper : MonoBehaviour
    {
        public LuaState luaState = null;

        void Beat(string name)
        {
            if (luaState == null || luaState.L == IntPtr.Zero) return;
            try
            {
                luaState.CallBeat(name, Time.deltaTime);
            }
            catch (LuaException e)
            {
                Debug.LogError(e.Message);
            }
        }

        /// <summary>
        /// There is no FixedUpdate here, while tolua's LuaLooper also drives a FixedUpdateBeat with
        /// Time.fixedDeltaTime and passes unscaledDeltaTime along with deltaTime.
        /// </summary>
        void Update()
        {
            Beat("UpdateBeat");
        }

        void LateUpdate()
        {
            Beat("LateUpdateBeat");
            if (luaState != null) luaState.Collect();
        }

        public void Destroy()
        {
            luaState = null;
            Destroy(this);
        }
    }

    public static class LuaCoroutine
    {
        /// <summary>
        /// Unlike tolua, which also gives Lua WaitForFixedUpdate and StopCoroutine, this chunk
        /// defines only three waits and StartCoroutine.
        /// </summary>
        const string Code = @"
local wait = ...
local create, resume, yield, running, traceback = coroutine.create, coroutine.resume, coroutine.yield, coroutine.running, debug.traceback
local function go(co, ...)
    local ok, e = resume(co, ...)
    if not ok then error(traceback(co, tostring(e)), 0) end
end
local function waiter(kind)
    return function(x)
        local co, main = running()
        if main then error('not inside a coroutine', 2) end
        wait(co, kind, x)
        return yield()
    end
end
WaitForSeconds = waiter(1)
WaitForEndOfFrame = waiter(2)
Yield = waiter(3)
function StartCoroutine(f, ...)
    local co = create(f)
    go(co, ...)
    return co
end
return go
";

        class Runner
        {
            public MonoBehaviour behaviour;
            public LuaFunction resume;
        }

        static readonly ConditionalWeakTable<LuaState, Runner> runners = new ConditionalWeakTable<LuaState, Runner>();

        public static void Register(LuaState state, MonoBehaviour behaviour)
        {
            Runner r = new Runner { behaviour = behaviour };
            r.resume = state.LoadChunk(Code, "=LuaCoroutine", Wait);
            runners.AddOrUpdate(state, r);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int Wait(IntPtr L)
        {
            LuaState state = LuaState.GetChecked(L);
            if (!runners.TryGetValue(state, out Runner r)) throw new LuaException("LuaCoroutine is not registered");
            LuaThread co = (LuaThread)ToLua.ToVarObject(L, 1);
            long kind = LuaDLL.lua_tointeger(L, 2);
            object wait = kind == 1 ? new WaitForSeconds((float)LuaDLL.lua_tonumber(L, 3)) : kind == 2 ? new WaitForEndOfFrame() : ToLua.ToVarObject(L, 3);
            r.behaviour.StartCoroutine(Resume(r, co, wait));
            return 0;
        }

        static IEnumerator Resume(Runner r, LuaThread co, object wait)
        {
            yield return wait;
            if (!co.IsAlive) yield break;
            try
            {
                r.resume.Call(co);
            }
            catch (LuaException e)
            {
                Debug.LogError(e.Message);
            }
            finally
            {
                co.Dispose();
            }
        }
    }
}
