using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening.Core;
using LuaFramework;
using LuaInterface;
using TencentMobileGaming;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LuaTests
{
    /// <summary>
    /// Reads the manager's private field named lua, since the tests need the state itself to read
    /// globals and the stack.
    /// </summary>
    static LuaState StateOf(LuaManager m)
    {
        return (LuaState)typeof(LuaManager).GetField("lua", TestBoot.Any).GetValue(m);
    }

    // The program's start in debug mode (Lua from Assets/LuaFramework/Lua) until the Lua game handed its table over.
    static ProjectManager Boot()
    {
        GameObject startup = TestBoot.Fresh();
        AppConst.DebugMode = true;
        // The start runs inside a TestSite for the folder named normal, which is disposed as the
        // method returns.
        using (new TestSite(TestSite.Dir("normal")))
        {
            ProjectManager pm = startup.AddComponent<ProjectManager>();
            // If the game is never handed over, the failure message lists the texts on screen,
            // showing where the start got stuck.
            Assert.True(EngineHost.RunUntil(() => pm.m_LuaGame != null, 30f), string.Join("\n", EngineHost.VisibleTexts()));
            return pm;
        }
    }

    // A LuaManager alone, bound and started as it does it.
    static LuaManager StartLua()
    {
        TestBoot.Fresh();
        AppConst_My.SetMyAppConst();
        AppConst.DebugMode = true;
        LuaManager m = new GameObject("Lua").AddComponent<LuaManager>();
        m.LaunchInitialize();
        return m;
    }

    static int Count(LuaState lua, string handler)
    {
        // An absent entry means no call yet, so it gives 0. A Lua number arrives as a double, so
        // it is cast to double before int.
        object n = lua["Game.calls." + handler + ".count"];
        return n == null ? 0 : (int)(double)n;
    }

    static object Arg(LuaState lua, string handler, int i)
    {
        // Indexed as a Lua array: the first argument is 1.
        return ((LuaTable)lua["Game.calls." + handler + ".args"])[i];
    }

    static DragGesture Drag(ContinuousGesturePhase phase, int finger)
    {
        DragGesture g = new DragGesture { Phase = phase };
        g.Fingers.Add(new Finger(finger));
        return g;
    }

    [Fact]
    public void LaunchInitializeStartsTheLuaGameAndKeysPauseLogsReachIt()
    {
        ProjectManager pm = Boot();
        LuaState lua = StateOf(pm.m_LuaManager);
        // These are OnInitOK's four arguments on a first boot; after a redo, in a later test, the
        // fourth is true.
        Assert.Equal(new object[] { true, false, true, false }, ((LuaTable)lua["Game.calls.OnInitOK.args"]).ToArray());

        // A key press reaches Lua once a frame has run.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal(1, Count(lua, "OnPressBack"));
        Assert.Equal(0, Count(lua, "OnPressEnd"));
        EngineHost.PressKey(KeyCode.End);
        EngineHost.RunFrame();
        Assert.Equal(1, Count(lua, "OnPressEnd"));

        // The pause is checked with no frame run in between.
        EngineHost.SetPause(true);
        Assert.Equal(true, Arg(lua, "OnApplicationPause", 1));

        // The first log argument is the message and the third the log type's name.
        Debug.LogError("disk full");
        EngineHost.RunFrame();
        Assert.Equal("disk full", Arg(lua, "OnHandleLog", 1));
        Assert.Equal("Error", Arg(lua, "OnHandleLog", 3));

        GameObject hero = new GameObject("Hero");
        hero.AddComponent<MonoActor>();
        // A collision message on an object with a MonoActor reaches Lua's OnTriggerEnter, with the
        // other object's name as second argument.
        hero.SendMessage("OnCollisionEnter", new Collision(new GameObject("Wall").AddComponent<Collider>()));
        Assert.Equal("Wall", Arg(lua, "OnTriggerEnter", 2));
    }

    [Fact]
    public void CallFunctionMissingNamesAndLuaErrors()
    {
        LuaManager m = StartLua();
        LuaState lua = StateOf(m);
        // A missing function in an existing table and a missing table both give null rather than
        // an error.
        Assert.Null(lua.GetFunction("Game.NoSuchHandler", false));
        Assert.Null(m.CallFunction("Game.NoSuchHandler"));
        Assert.Null(m.CallFunction("NoSuchTable.Fn"));

        lua.DoString("function Game.Fail(x) error('bad ' .. x) end");
        // A Lua error becomes a LuaException that carries both the error text and a traceback.
        LuaException e = Assert.Throws<LuaException>(() => m.CallFunction("Game.Fail", "input"));
        Assert.Contains("bad input", e.Message);
        Assert.Contains("traceback", e.Message);

        // The state goes on working, with a clean stack.
        Assert.Equal("abab", m.CallFunction("string.rep", "ab", 2)[0]);
        Assert.Equal(0, LuaDLL.lua_gettop(lua.L));
        m.LuaGC();
    }

    [Fact]
    public void RedoLuaFileGivesAWorkingState()
    {
        ProjectManager pm = Boot();
        LuaManager old = pm.m_LuaManager;
        LuaState oldLua = StateOf(old);
        pm.RedoLuaFile();
        // Waits until both the manager and the state behind the game table are new; by then the
        // old state's pointer is zero.
        Assert.True(EngineHost.RunUntil(() => pm.m_LuaManager != old && pm.m_LuaGame.GameTable.GetLuaState() != oldLua, 5f));
        Assert.Equal(IntPtr.Zero, oldLua.L);
        LuaState lua = StateOf(pm.m_LuaManager);
        // The fourth OnInitOK argument, false on the first boot, is true after the redo.
        Assert.Equal(true, Arg(lua, "OnInitOK", 4));
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal(1, Count(lua, "OnPressBack"));
    }

    [Fact]
    public void DragOnlyFromItsFingerAndPinchEndOnlyAfterStart()
    {
        ProjectManager pm = Boot();
        LuaState lua = StateOf(pm.m_LuaManager);
        DragRecognizer drag = pm.m_FingerManager.GetComponent<DragRecognizer>();
        // An update with no drag started counts nothing.
        drag.Raise(Drag(ContinuousGesturePhase.Updated, 1));
        Assert.Equal(0, Count(lua, "OnDragUpdate"));
        drag.Raise(Drag(ContinuousGesturePhase.Started, 1));
        // Once finger 1 has started the drag, updates and ends from finger 2 are ignored.
        drag.Raise(Drag(ContinuousGesturePhase.Updated, 2));
        drag.Raise(Drag(ContinuousGesturePhase.Ended, 2));
        Assert.Equal(1, Count(lua, "OnDragStart"));
        Assert.Equal(0, Count(lua, "OnDragUpdate"));
        Assert.Equal(0, Count(lua, "OnDragEnd"));
        // Finger 1's end closes the drag, so the second end adds nothing and OnDragEnd stays at 1.
        drag.Raise(Drag(ContinuousGesturePhase.Updated, 1));
        drag.Raise(Drag(ContinuousGesturePhase.Ended, 1));
        drag.Raise(Drag(ContinuousGesturePhase.Ended, 1));
        Assert.Equal(1, Count(lua, "OnDragUpdate"));
        Assert.Equal(1, Count(lua, "OnDragEnd"));

        GameObject fingers = pm.m_FingerManager.gameObject;
        // Pinch updates and ends before a start are dropped; after one start, a second end is
        // dropped too.
        fingers.SendMessage("OnPinch", new PinchGesture { Phase = ContinuousGesturePhase.Updated });
        fingers.SendMessage("OnPinch", new PinchGesture { Phase = ContinuousGesturePhase.Ended });
        Assert.Equal(0, Count(lua, "OnPinchUpdate") + Count(lua, "OnPinchEnd"));
        fingers.SendMessage("OnPinch", new PinchGesture { Phase = ContinuousGesturePhase.Started });
        fingers.SendMessage("OnPinch", new PinchGesture { Phase = ContinuousGesturePhase.Ended });
        fingers.SendMessage("OnPinch", new PinchGesture { Phase = ContinuousGesturePhase.Ended });
        Assert.Equal(1, Count(lua, "OnPinchStart"));
        Assert.Equal(1, Count(lua, "OnPinchEnd"));
    }

    [Fact]
    public void WrapCallFromLuaPlaysMusicWithALuaCallback()
    {
        LuaState lua = StateOf(StartLua());
        SoundManager sm = new GameObject("Sound").AddComponent<SoundManager>();
        lua["sm"] = sm;
        // PlayBgWithSoundName takes a Lua function as its callback for the end of the track.
        lua.DoString("sm:LaunchInitialize() sm:PlayBgWithSoundName('click', function() ended = (ended or 0) + 1 end, 0)");
        AudioSource[] sources = sm.GetComponents<AudioSource>();
        Assert.Contains(sources, s => s.isPlaying && s.clip != null);
        // The callback fires, and running on for 0.5 more adds no second call, so ended is still
        // 1.
        Assert.True(EngineHost.RunUntil(() => lua["ended"] != null, 2f));
        EngineHost.RunFor(0.5f);
        Assert.Equal(1.0, lua["ended"]);

        // A playlist follows its restart points, and waits while paused.
        lua.DoString("sm:PlayBgWithSoundNames({'click', 'click', 'click'}, {2, 0, 1}, 0)");
        // m_PlayIndex is the track now playing; the loop records each change of it.
        FieldInfo index = typeof(SoundManager).GetField("m_PlayIndex", TestBoot.Any);
        List<int> order = new List<int> { (int)index.GetValue(sm) };
        // After track i ends, play goes to restart point i: starting at 0, points {2, 0, 1} give
        // 0, then 2 (point 0), then 1 (point 2), then 0 (point 1).
        while (order.Count < 4)
        {
            Assert.True(EngineHost.RunUntil(() => (int)index.GetValue(sm) != order[order.Count - 1], 2f));
            order.Add((int)index.GetValue(sm));
        }
        Assert.Equal(new[] { 0, 2, 1, 0 }, order);
        // Paused at track 0, the index stays put; on resume it moves on to restart point 0, which
        // is 2.
        lua.DoString("sm:pauseBackgroundMusic()");
        EngineHost.RunFor(1f);
        Assert.Equal(0, (int)index.GetValue(sm));
        lua.DoString("sm:resumeBackgroundMusic()");
        Assert.True(EngineHost.RunUntil(() => (int)index.GetValue(sm) == 2, 1f));

        // GameMusicOn is set through an instance in Lua and then read back through the class.
        lua.DoString("sm.GameMusicOn = false sm:Check() music = LuaFramework.SoundManager.GameMusicOn");
        Assert.False(SoundManager.GameMusicOn);
        Assert.Equal(false, lua["music"]);
        // GameMusicOn is static, so it is set back to true before the test ends.
        SoundManager.GameMusicOn = true;
    }

    [Fact]
    public void WrongCallsAndPlainEventAssignmentAreLuaErrors()
    {
        LuaState lua = StateOf(StartLua());
        lua["sm"] = new GameObject("Sound").AddComponent<SoundManager>();
        // Each pcall returns its error text: PlayEffect with an argument missing, a string for a
        // number, a string for a boolean, and a plain assignment to an event.
        lua.DoString(@"
            local function err(f) local ok, e = pcall(f) return not ok and e or 'no error' end
            e1 = err(function() sm:PlayEffect('click', 0.5) end)
            e2 = err(function() sm:backgroundMusicVolume('loud') end)
            e3 = err(function() sm:PlayEffect('click', 0.5, 'yes') end)
            local ctx = TencentMobileGaming.ITMGContext.GetInstance()
            local function onEnter(r) entered = (entered or 0) + 1 end
            e4 = err(function() ctx.OnEnterRoomCompleteEvent = onEnter end)
            ctx:Init('1400000000', '10001')
            local auth = TencentMobileGaming.QAVAuthBuffer.GenAuthBuffer(1400000000, 'r1', '10001', 'key')
            ctx.OnEnterRoomCompleteEvent = ctx.OnEnterRoomCompleteEvent + onEnter
            ctx:EnterRoom('r1', 1, auth) ctx:Poll()
            ctx.OnEnterRoomCompleteEvent = ctx.OnEnterRoomCompleteEvent - onEnter
            ctx:ExitRoom() ctx:Poll() ctx:EnterRoom('r1', 1, auth) ctx:Poll() ctx:ExitRoom() ctx:Poll()");
        Assert.Contains("arguments", (string)lua["e1"]);
        Assert.Contains("number expected", (string)lua["e2"]);
        Assert.Contains("boolean expected", (string)lua["e3"]);
        Assert.Contains("left hand side of += or -=", (string)lua["e4"]);
        // The handler added with += runs on Poll after the first EnterRoom; after -= the second
        // enter calls nothing, so entered is 1.
        Assert.Equal(1.0, lua["entered"]);
        Assert.Equal(0, LuaDLL.lua_gettop(lua.L));
        // The state still answers after those errors.
        lua.DoString("ok = sm.GameSoundEffectOn");
        Assert.Equal(true, lua["ok"]);
    }

    // As a wrap takes a delegate argument.
    static T FromLua<T>(LuaState lua, string name) where T : Delegate
    {
        // Pushes the Lua function and converts the stack top to a delegate; settop 0 then empties
        // the stack.
        ToLua.Push(lua.L, lua.GetFunction(name));
        T d = ToLua.CheckDelegate<T>(lua.L, -1);
        LuaDLL.lua_settop(lua.L, 0);
        return d;
    }

    [Fact]
    public void LuaFunctionsBecomeDelegatesWithArgumentsAndResults()
    {
        LuaState lua = StateOf(StartLua());
        lua.DoString("function validate(text, i, c) seen = text .. i return string.upper(c) end obj = { v = 0 } function obj.set(self, v) self.v = v end");
        InputField.OnValidateInput validate = FromLua<InputField.OnValidateInput>(lua, "validate");
        // The delegate hands ("ab", 2, 'x') to Lua, which records "ab2" and returns "X", given
        // back as the char 'X'.
        Assert.Equal('X', validate("ab", 2, 'x'));
        Assert.Equal("ab2", lua["seen"]);

        // The factory entry for DOSetter<float> binds obj.set to the obj table, so calling it with
        // 2.5 runs obj.set(obj, 2.5).
        Delegate d = DelegateFactory.dict[typeof(DOSetter<float>)](lua.GetFunction("obj.set"), lua.GetTable("obj"), true);
        ((DOSetter<float>)d)(2.5f);
        Assert.Equal(2.5, lua["obj.v"]);

        lua.DoString("function three() return 3 end");
        // The Lua number result comes back as the long 3.
        Assert.Equal(3L, FromLua<DOGetter<long>>(lua, "three")());
    }

    [Fact]
    public void EnumsAndArraysFromLua()
    {
        LuaState lua = StateOf(StartLua());
        SoundManager sm = new GameObject("Sound").AddComponent<SoundManager>();
        lua["sm"] = sm;
        // IntToEnum(3) gives BoldAndItalic, the value 3 of FontStyle.
        lua.DoString(@"
            local F = UnityEngine.FontStyle
            same = F.IntToEnum(2) == F.Italic and F.Bold ~= F.Italic
            style = F.IntToEnum(3)
            sm:PlayBgWithSoundNames({'click', 'click'}, {1, 0}, 1)
            e1 = select(2, pcall(function() sm:PlayBgWithSoundNames({'click', {}}, {0}, 0) end))
            e2 = select(2, pcall(function() sm:PlayBgWithSoundNames({'click'}, {0, 'x'}, 0) end))
            e3 = select(2, pcall(function() sm:PlayBgWithSoundNames('click', {0}, 0) end))");
        Assert.Equal(true, lua["same"]);
        Assert.Equal(FontStyle.BoldAndItalic, lua["style"]);
        // The two Lua tables arrive as a string[] and an int[], read back from the manager's
        // private fields.
        Assert.Equal(new[] { "click", "click" }, (string[])typeof(SoundManager).GetField("m_PlayList", TestBoot.Any).GetValue(sm));
        Assert.Equal(new[] { 1, 0 }, (int[])typeof(SoundManager).GetField("m_RestartPoints", TestBoot.Any).GetValue(sm));
        // A bad element is named by its Lua position, item 2 in both tables, and a string where a
        // table belongs gives an expected-type error.
        Assert.Contains("item 2", (string)lua["e1"]);
        Assert.Contains("item 2", (string)lua["e2"]);
        Assert.Contains("expected", (string)lua["e3"]);
    }
}
