/*
 * Turns Lua functions into typed delegates by reflection. A create member calls Make, which wraps
 * the function and optional self in a new LuaInvoker and binds the delegate to the LuaInvoker
 * method whose name and generic arguments Invoker derives from the delegate type's Invoke
 * signature. Invoker caches that method per delegate type under a lock, so the reflection runs
 * once per type. When the delegate fires, the chosen Act or Fn method packs its arguments, calls
 * the Lua function, and for Fn converts the first result to the return type through To.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
using DC = DG.Tweening.Core;
using TMG = TencentMobileGaming;

/// <summary>
/// The rest of DelegateFactory: for each delegate type Register() names, its create member (a
/// delegate whose target, a LuaDelegate, calls the Lua function with the delegate's arguments,
/// after self when one is given, and returns its first result), its Check_ and Push_ members.
/// </summary>
public partial class DelegateFactory
{
    /// <summary>
    /// Shape of every create member: flag true passes self to the Lua function as its first
    /// argument, false leaves it out even when a self table is given.
    /// </summary>
    public delegate Delegate DelegateCreate(LuaFunction func, LuaTable self, bool flag);

    /// <summary>
    /// Maps a delegate type to the member that builds it from a Lua function.
    /// </summary>
    public static Dictionary<Type, DelegateCreate> dict = new Dictionary<Type, DelegateCreate>();
    /// <summary>
    /// A shared instance, since the create, Check_ and Push_ members are instance methods and need
    /// one to be called or bound.
    /// </summary>
    static DelegateFactory factory = new DelegateFactory();
    /// <summary>
    /// Maps a delegate type to the LuaInvoker method its delegates bind to; Invoker reads and fills
    /// it under a lock on the dictionary itself.
    /// </summary>
    static readonly Dictionary<Type, MethodInfo> invokers = new Dictionary<Type, MethodInfo>();

    /// <summary>
    /// The target object of each delegate Make creates; func and self come from the LuaDelegate
    /// base, so a null func makes each call a no-op or a default result.
    /// </summary>
    class LuaInvoker : LuaDelegate
    {
        public LuaInvoker(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Builds the Lua argument list in place: char arguments become one-character strings, then
        /// self, when set, goes first. Example: Act2('x', 5) with self S gives [S, "x", 5]; without
        /// self, ["x", 5]. The array changed is the params array built for this call, so the
        /// caller's values are untouched.
        /// </summary>
        object[] Args(params object[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] is char c) args[i] = c.ToString();
            }
            if (self == null) return args;
            object[] all = new object[args.Length + 1];
            all[0] = self;
            args.CopyTo(all, 1);
            return all;
        }

        /// <summary>
        /// Void delegates land here; whatever the Lua call returns is dropped.
        /// </summary>
        void Run(params object[] args)
        {
            if (func != null) func.Call(Args(args));
        }

        /// <summary>
        /// Extra Lua results are dropped, and a call that returns nothing yields default(R), such
        /// as 0 or null.
        /// </summary>
        R Get<R>(params object[] args)
        {
            // With no function the Lua call is skipped and default(R) is returned, for example 0
            // for a DOGetter<int>.
            if (func == null) return default(R);
            object[] ret = func.LazyCall(Args(args));
            return To<R>(ret.Length > 0 ? ret[0] : null);
        }

        /// <summary>
        /// Tries in order: already an R, null to default(R), char, enum, then Convert.ChangeType
        /// with the invariant culture. Examples: for char, "ab" gives 'a', "" gives '\0' and 65
        /// gives 'A'; for an enum, 2.0 becomes the member with value 2; for int, 3.7 becomes 4 and
        /// 2.5 becomes 2, as Convert rounds half to even.
        /// </summary>
        static R To<R>(object o)
        {
            if (o is R r) return r;
            if (o == null) return default(R);
            Type t = typeof(R);
            if (t == typeof(char)) return (R)(object)(o is string s ? (s.Length > 0 ? s[0] : '\0') : (char)Convert.ToInt32(o));
            if (t.IsEnum) return (R)Enum.ToObject(t, Convert.ToInt64(o));
            // A value that can't be converted throws here, out of the delegate call: a struct such
            // as Vector3 passes only if the result already is one, and -1 asked for as uint
            // overflows.
            return (R)Convert.ChangeType(o, t, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Invoker picks these by name and parameter count, so only delegates with up to four
        /// parameters and no result, or up to three with a result, have a matching method; a wider
        /// arity needs a new ActN or FnN here with the same naming.
        /// </summary>
        public void Act0() { Run(); }
        public void Act1<A>(A a) { Run(a); }
        public void Act2<A, B>(A a, B b) { Run(a, b); }
        public void Act3<A, B, C>(A a, B b, C c) { Run(a, b, c); }
        public void Act4<A, B, C, D>(A a, B b, C c, D d) { Run(a, b, c, d); }
        public R Fn0<R>() { return Get<R>(); }
        public R Fn1<A, R>(A a) { return Get<R>(a); }
        public R Fn2<A, B, R>(A a, B b) { return Get<R>(a, b); }
        public R Fn3<A, B, C, R>(A a, B b, C c) { return Get<R>(a, b, c); }
    }

    /// <summary>
    /// Examples: DOSetter&lt;float&gt;'s Invoke(float) returns void, giving Act1&lt;float&gt;;
    /// DOGetter&lt;float&gt;'s Invoke() returns float, giving Fn0&lt;float&gt;; Action gives plain
    /// Act0, left non-generic.
    /// </summary>
    static MethodInfo Invoker(Type t)
    {
        // Locking keeps lookup and insert as one step if delegates are made on several threads;
        // the first call for a type does the reflection and later calls return the cached method.
        lock (invokers)
        {
            MethodInfo m;
            if (invokers.TryGetValue(t, out m)) return m;
            // Every delegate type declares Invoke, whose parameters and return type decide which
            // LuaInvoker method is used.
            MethodInfo invoke = t.GetMethod("Invoke");
            List<Type> types = new List<Type>();
            foreach (ParameterInfo p in invoke.GetParameters()) types.Add(p.ParameterType);
            bool isVoid = invoke.ReturnType == typeof(void);
            m = typeof(LuaInvoker).GetMethod((isVoid ? "Act" : "Fn") + types.Count);
            // The return type goes last to fill the R that closes each Fn method's generic list.
            if (!isVoid) types.Add(invoke.ReturnType);
            // Act0 is the one method with no type arguments; MakeGenericMethod on a non-generic
            // method throws, so it is used as found.
            if (types.Count > 0) m = m.MakeGenericMethod(types.ToArray());
            invokers[t] = m;
            return m;
        }
    }

    /// <summary>
    /// Binds an instance delegate of type T to a LuaInvoker; the binding fits because Invoker
    /// closed the method's generics with exactly Invoke's parameter and return types.
    /// </summary>
    static T Make<T>(LuaFunction func, LuaTable self, bool flag) where T : Delegate
    {
        // A new target per delegate; flag false drops self so the Lua function receives only the
        // delegate's own arguments.
        LuaInvoker target = new LuaInvoker(func, flag ? self : null);
        return (T)Delegate.CreateDelegate(typeof(T), target, Invoker(typeof(T)));
    }

    /// <summary>
    /// Each Check_ member comes here with its own delegate type.
    /// </summary>
    static bool Check<T>(IntPtr L, int pos)
    {
        return TypeChecker.CheckType(L, typeof(T), pos);
    }



    /// <summary>
    /// Each delegate type gets the same three one-line members: the public create member builds
    /// through Make, Check_ asks TypeChecker whether the Lua value at position p fits that type,
    /// and Push_ hands a delegate to ToLua.Push. TweenCallback has no parameters and no result, so
    /// it binds to Act0.
    /// </summary>
    public DG.Tweening.TweenCallback DG_Tweening_TweenCallback(LuaFunction f, LuaTable s, bool b) => Make<DG.Tweening.TweenCallback>(f, s, b);
    bool Check_DG_Tweening_TweenCallback(IntPtr L, int p) => Check<DG.Tweening.TweenCallback>(L, p);
    void Push_DG_Tweening_TweenCallback(IntPtr L, DG.Tweening.TweenCallback o) => ToLua.Push(L, o);

    /// <summary>
    /// A float getter binds to Fn0&lt;float&gt;; a double result such as 0.1 comes back through
    /// Convert.ChangeType and is narrowed to float.
    /// </summary>
    public DC.DOGetter<float> DG_Tweening_Core_DOGetter_float(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<float>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_float(IntPtr L, int p) => Check<DC.DOGetter<float>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_float(IntPtr L, DC.DOGetter<float> o) => ToLua.Push(L, o);

    /// <summary>
    /// Setters bind to Act1 of their value type, so the new value reaches the Lua function as its
    /// one delegate argument.
    /// </summary>
    public DC.DOSetter<float> DG_Tweening_Core_DOSetter_float(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<float>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_float(IntPtr L, int p) => Check<DC.DOSetter<float>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_float(IntPtr L, DC.DOSetter<float> o) => ToLua.Push(L, o);

    /// <summary>
    /// A result already typed double is returned as is; other numeric types are widened by
    /// ChangeType.
    /// </summary>
    public DC.DOGetter<double> DG_Tweening_Core_DOGetter_double(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<double>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_double(IntPtr L, int p) => Check<DC.DOGetter<double>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_double(IntPtr L, DC.DOGetter<double> o) => ToLua.Push(L, o);

    public DC.DOSetter<double> DG_Tweening_Core_DOSetter_double(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<double>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_double(IntPtr L, int p) => Check<DC.DOSetter<double>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_double(IntPtr L, DC.DOSetter<double> o) => ToLua.Push(L, o);

    /// <summary>
    /// Fractional results for int round through Convert, and values past int's range, such as 3e9,
    /// throw an OverflowException.
    /// </summary>
    public DC.DOGetter<int> DG_Tweening_Core_DOGetter_int(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<int>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_int(IntPtr L, int p) => Check<DC.DOGetter<int>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_int(IntPtr L, DC.DOGetter<int> o) => ToLua.Push(L, o);

    public DC.DOSetter<int> DG_Tweening_Core_DOSetter_int(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<int>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_int(IntPtr L, int p) => Check<DC.DOSetter<int>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_int(IntPtr L, DC.DOSetter<int> o) => ToLua.Push(L, o);

    public DC.DOGetter<uint> DG_Tweening_Core_DOGetter_uint(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<uint>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_uint(IntPtr L, int p) => Check<DC.DOGetter<uint>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_uint(IntPtr L, DC.DOGetter<uint> o) => ToLua.Push(L, o);

    public DC.DOSetter<uint> DG_Tweening_Core_DOSetter_uint(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<uint>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_uint(IntPtr L, int p) => Check<DC.DOSetter<uint>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_uint(IntPtr L, DC.DOSetter<uint> o) => ToLua.Push(L, o);

    /// <summary>
    /// Getting a long from a fractional double rounds half to even, so 7.5 becomes 8 and 6.5
    /// becomes 6.
    /// </summary>
    public DC.DOGetter<long> DG_Tweening_Core_DOGetter_long(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<long>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_long(IntPtr L, int p) => Check<DC.DOGetter<long>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_long(IntPtr L, DC.DOGetter<long> o) => ToLua.Push(L, o);

    public DC.DOSetter<long> DG_Tweening_Core_DOSetter_long(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<long>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_long(IntPtr L, int p) => Check<DC.DOSetter<long>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_long(IntPtr L, DC.DOSetter<long> o) => ToLua.Push(L, o);

    /// <summary>
    /// For ulong, a negative result throws, while 1.5 rounds to 2.
    /// </summary>
    public DC.DOGetter<ulong> DG_Tweening_Core_DOGetter_ulong(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<ulong>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_ulong(IntPtr L, int p) => Check<DC.DOGetter<ulong>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_ulong(IntPtr L, DC.DOGetter<ulong> o) => ToLua.Push(L, o);

    public DC.DOSetter<ulong> DG_Tweening_Core_DOSetter_ulong(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<ulong>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_ulong(IntPtr L, int p) => Check<DC.DOSetter<ulong>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_ulong(IntPtr L, DC.DOSetter<ulong> o) => ToLua.Push(L, o);

    /// <summary>
    /// A string getter passes strings through unchanged; a number such as 5.0 is formatted by
    /// ChangeType with the invariant culture, giving "5".
    /// </summary>
    public DC.DOGetter<string> DG_Tweening_Core_DOGetter_string(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<string>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_string(IntPtr L, int p) => Check<DC.DOGetter<string>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_string(IntPtr L, DC.DOGetter<string> o) => ToLua.Push(L, o);

    public DC.DOSetter<string> DG_Tweening_Core_DOSetter_string(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<string>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_string(IntPtr L, int p) => Check<DC.DOSetter<string>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_string(IntPtr L, DC.DOSetter<string> o) => ToLua.Push(L, o);

    /// <summary>
    /// The vector, quaternion, color, rect and RectOffset getters return only what To finds already
    /// of that type, or the default for nil; any other result throws.
    /// </summary>
    public DC.DOGetter<Vector2> DG_Tweening_Core_DOGetter_UnityEngine_Vector2(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<Vector2>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Vector2(IntPtr L, int p) => Check<DC.DOGetter<Vector2>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_UnityEngine_Vector2(IntPtr L, DC.DOGetter<Vector2> o) => ToLua.Push(L, o);

    public DC.DOSetter<Vector2> DG_Tweening_Core_DOSetter_UnityEngine_Vector2(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<Vector2>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Vector2(IntPtr L, int p) => Check<DC.DOSetter<Vector2>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_UnityEngine_Vector2(IntPtr L, DC.DOSetter<Vector2> o) => ToLua.Push(L, o);

    public DC.DOGetter<Vector3> DG_Tweening_Core_DOGetter_UnityEngine_Vector3(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<Vector3>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Vector3(IntPtr L, int p) => Check<DC.DOGetter<Vector3>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_UnityEngine_Vector3(IntPtr L, DC.DOGetter<Vector3> o) => ToLua.Push(L, o);

    public DC.DOSetter<Vector3> DG_Tweening_Core_DOSetter_UnityEngine_Vector3(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<Vector3>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Vector3(IntPtr L, int p) => Check<DC.DOSetter<Vector3>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_UnityEngine_Vector3(IntPtr L, DC.DOSetter<Vector3> o) => ToLua.Push(L, o);

    public DC.DOGetter<Vector4> DG_Tweening_Core_DOGetter_UnityEngine_Vector4(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<Vector4>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Vector4(IntPtr L, int p) => Check<DC.DOGetter<Vector4>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_UnityEngine_Vector4(IntPtr L, DC.DOGetter<Vector4> o) => ToLua.Push(L, o);

    public DC.DOSetter<Vector4> DG_Tweening_Core_DOSetter_UnityEngine_Vector4(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<Vector4>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Vector4(IntPtr L, int p) => Check<DC.DOSetter<Vector4>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_UnityEngine_Vector4(IntPtr L, DC.DOSetter<Vector4> o) => ToLua.Push(L, o);

    public DC.DOGetter<Quaternion> DG_Tweening_Core_DOGetter_UnityEngine_Quaternion(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<Quaternion>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Quaternion(IntPtr L, int p) => Check<DC.DOGetter<Quaternion>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_UnityEngine_Quaternion(IntPtr L, DC.DOGetter<Quaternion> o) => ToLua.Push(L, o);

    public DC.DOSetter<Quaternion> DG_Tweening_Core_DOSetter_UnityEngine_Quaternion(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<Quaternion>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Quaternion(IntPtr L, int p) => Check<DC.DOSetter<Quaternion>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_UnityEngine_Quaternion(IntPtr L, DC.DOSetter<Quaternion> o) => ToLua.Push(L, o);

    public DC.DOGetter<Color> DG_Tweening_Core_DOGetter_UnityEngine_Color(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<Color>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Color(IntPtr L, int p) => Check<DC.DOGetter<Color>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_UnityEngine_Color(IntPtr L, DC.DOGetter<Color> o) => ToLua.Push(L, o);

    public DC.DOSetter<Color> DG_Tweening_Core_DOSetter_UnityEngine_Color(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<Color>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Color(IntPtr L, int p) => Check<DC.DOSetter<Color>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_UnityEngine_Color(IntPtr L, DC.DOSetter<Color> o) => ToLua.Push(L, o);

    public DC.DOGetter<Rect> DG_Tweening_Core_DOGetter_UnityEngine_Rect(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<Rect>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Rect(IntPtr L, int p) => Check<DC.DOGetter<Rect>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_UnityEngine_Rect(IntPtr L, DC.DOGetter<Rect> o) => ToLua.Push(L, o);

    public DC.DOSetter<Rect> DG_Tweening_Core_DOSetter_UnityEngine_Rect(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<Rect>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Rect(IntPtr L, int p) => Check<DC.DOSetter<Rect>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_UnityEngine_Rect(IntPtr L, DC.DOSetter<Rect> o) => ToLua.Push(L, o);

    /// <summary>
    /// RectOffset is a class, so a nil result gives null rather than a zeroed value.
    /// </summary>
    public DC.DOGetter<RectOffset> DG_Tweening_Core_DOGetter_UnityEngine_RectOffset(LuaFunction f, LuaTable s, bool b) => Make<DC.DOGetter<RectOffset>>(f, s, b);
    bool Check_DG_Tweening_Core_DOGetter_UnityEngine_RectOffset(IntPtr L, int p) => Check<DC.DOGetter<RectOffset>>(L, p);
    void Push_DG_Tweening_Core_DOGetter_UnityEngine_RectOffset(IntPtr L, DC.DOGetter<RectOffset> o) => ToLua.Push(L, o);

    public DC.DOSetter<RectOffset> DG_Tweening_Core_DOSetter_UnityEngine_RectOffset(LuaFunction f, LuaTable s, bool b) => Make<DC.DOSetter<RectOffset>>(f, s, b);
    bool Check_DG_Tweening_Core_DOSetter_UnityEngine_RectOffset(IntPtr L, int p) => Check<DC.DOSetter<RectOffset>>(L, p);
    void Push_DG_Tweening_Core_DOSetter_UnityEngine_RectOffset(IntPtr L, DC.DOSetter<RectOffset> o) => ToLua.Push(L, o);

    /// <summary>
    /// ReapplyDrivenProperties takes the RectTransform, so it binds to Act1&lt;RectTransform&gt;.
    /// </summary>
    public UnityEngine.RectTransform.ReapplyDrivenProperties UnityEngine_RectTransform_ReapplyDrivenProperties(LuaFunction f, LuaTable s, bool b) => Make<UnityEngine.RectTransform.ReapplyDrivenProperties>(f, s, b);
    bool Check_UnityEngine_RectTransform_ReapplyDrivenProperties(IntPtr L, int p) => Check<UnityEngine.RectTransform.ReapplyDrivenProperties>(L, p);
    void Push_UnityEngine_RectTransform_ReapplyDrivenProperties(IntPtr L, UnityEngine.RectTransform.ReapplyDrivenProperties o) => ToLua.Push(L, o);

    /// <summary>
    /// Camera.CameraCallback passes the camera to Lua through Act1&lt;Camera&gt;.
    /// </summary>
    public Camera.CameraCallback UnityEngine_Camera_CameraCallback(LuaFunction f, LuaTable s, bool b) => Make<Camera.CameraCallback>(f, s, b);
    bool Check_UnityEngine_Camera_CameraCallback(IntPtr L, int p) => Check<Camera.CameraCallback>(L, p);
    void Push_UnityEngine_Camera_CameraCallback(IntPtr L, Camera.CameraCallback o) => ToLua.Push(L, o);

    /// <summary>
    /// PCMReaderCallback passes its float[] buffer as one argument through Act1&lt;float[]&gt;.
    /// </summary>
    public AudioClip.PCMReaderCallback UnityEngine_AudioClip_PCMReaderCallback(LuaFunction f, LuaTable s, bool b) => Make<AudioClip.PCMReaderCallback>(f, s, b);
    bool Check_UnityEngine_AudioClip_PCMReaderCallback(IntPtr L, int p) => Check<AudioClip.PCMReaderCallback>(L, p);
    void Push_UnityEngine_AudioClip_PCMReaderCallback(IntPtr L, AudioClip.PCMReaderCallback o) => ToLua.Push(L, o);

    /// <summary>
    /// PCMSetPositionCallback passes the int position through Act1&lt;int&gt;.
    /// </summary>
    public AudioClip.PCMSetPositionCallback UnityEngine_AudioClip_PCMSetPositionCallback(LuaFunction f, LuaTable s, bool b) => Make<AudioClip.PCMSetPositionCallback>(f, s, b);
    bool Check_UnityEngine_AudioClip_PCMSetPositionCallback(IntPtr L, int p) => Check<AudioClip.PCMSetPositionCallback>(L, p);
    void Push_UnityEngine_AudioClip_PCMSetPositionCallback(IntPtr L, AudioClip.PCMSetPositionCallback o) => ToLua.Push(L, o);

    /// <summary>
    /// UnityAction has no parameters and binds to Act0.
    /// </summary>
    public UnityEngine.Events.UnityAction UnityEngine_Events_UnityAction(LuaFunction f, LuaTable s, bool b) => Make<UnityEngine.Events.UnityAction>(f, s, b);
    bool Check_UnityEngine_Events_UnityAction(IntPtr L, int p) => Check<UnityEngine.Events.UnityAction>(L, p);
    void Push_UnityEngine_Events_UnityAction(IntPtr L, UnityEngine.Events.UnityAction o) => ToLua.Push(L, o);

    public Action<AsyncOperation> System_Action_UnityEngine_AsyncOperation(LuaFunction f, LuaTable s, bool b) => Make<Action<AsyncOperation>>(f, s, b);
    bool Check_System_Action_UnityEngine_AsyncOperation(IntPtr L, int p) => Check<Action<AsyncOperation>>(L, p);
    void Push_System_Action_UnityEngine_AsyncOperation(IntPtr L, Action<AsyncOperation> o) => ToLua.Push(L, o);

    /// <summary>
    /// FontTextureRebuildCallback takes nothing and binds to Act0 as well.
    /// </summary>
    public Font.FontTextureRebuildCallback UnityEngine_Font_FontTextureRebuildCallback(LuaFunction f, LuaTable s, bool b) => Make<Font.FontTextureRebuildCallback>(f, s, b);
    bool Check_UnityEngine_Font_FontTextureRebuildCallback(IntPtr L, int p) => Check<Font.FontTextureRebuildCallback>(L, p);
    void Push_UnityEngine_Font_FontTextureRebuildCallback(IntPtr L, Font.FontTextureRebuildCallback o) => ToLua.Push(L, o);

    public Action<Font> System_Action_UnityEngine_Font(LuaFunction f, LuaTable s, bool b) => Make<Action<Font>>(f, s, b);
    bool Check_System_Action_UnityEngine_Font(IntPtr L, int p) => Check<Action<Font>>(L, p);
    void Push_System_Action_UnityEngine_Font(IntPtr L, Action<Font> o) => ToLua.Push(L, o);

    /// <summary>
    /// Callback is this program's own parameterless delegate, bound to Act0.
    /// </summary>
    public Callback Callback(LuaFunction f, LuaTable s, bool b) => Make<Callback>(f, s, b);
    bool Check_Callback(IntPtr L, int p) => Check<Callback>(L, p);
    void Push_Callback(IntPtr L, Callback o) => ToLua.Push(L, o);

    /// <summary>
    /// Action binds to Act0, the one LuaInvoker method used without type arguments.
    /// </summary>
    public Action System_Action(LuaFunction f, LuaTable s, bool b) => Make<Action>(f, s, b);
    bool Check_System_Action(IntPtr L, int p) => Check<Action>(L, p);
    void Push_System_Action(IntPtr L, Action o) => ToLua.Push(L, o);

    public EventTriggerListener.VoidDelegate EventTriggerListener_VoidDelegate(LuaFunction f, LuaTable s, bool b) => Make<EventTriggerListener.VoidDelegate>(f, s, b);
    bool Check_EventTriggerListener_VoidDelegate(IntPtr L, int p) => Check<EventTriggerListener.VoidDelegate>(L, p);
    void Push_EventTriggerListener_VoidDelegate(IntPtr L, EventTriggerListener.VoidDelegate o) => ToLua.Push(L, o);

    public EventTriggerListener.VectorDelegate EventTriggerListener_VectorDelegate(LuaFunction f, LuaTable s, bool b) => Make<EventTriggerListener.VectorDelegate>(f, s, b);
    bool Check_EventTriggerListener_VectorDelegate(IntPtr L, int p) => Check<EventTriggerListener.VectorDelegate>(L, p);
    void Push_EventTriggerListener_VectorDelegate(IntPtr L, EventTriggerListener.VectorDelegate o) => ToLua.Push(L, o);

    public Action<NotiData> System_Action_NotiData(LuaFunction f, LuaTable s, bool b) => Make<Action<NotiData>>(f, s, b);
    bool Check_System_Action_NotiData(IntPtr L, int p) => Check<Action<NotiData>>(L, p);
    void Push_System_Action_NotiData(IntPtr L, Action<NotiData> o) => ToLua.Push(L, o);

    /// <summary>
    /// Action&lt;UnityEngine.Object[]&gt; hands the whole array to Lua as one argument.
    /// </summary>
    public Action<UnityEngine.Object[]> System_Action_UnityEngine_Objects(LuaFunction f, LuaTable s, bool b) => Make<Action<UnityEngine.Object[]>>(f, s, b);
    bool Check_System_Action_UnityEngine_Objects(IntPtr L, int p) => Check<Action<UnityEngine.Object[]>>(L, p);
    void Push_System_Action_UnityEngine_Objects(IntPtr L, Action<UnityEngine.Object[]> o) => ToLua.Push(L, o);

    public Gesture.EventHandler Gesture_EventHandler(LuaFunction f, LuaTable s, bool b) => Make<Gesture.EventHandler>(f, s, b);
    bool Check_Gesture_EventHandler(IntPtr L, int p) => Check<Gesture.EventHandler>(L, p);
    void Push_Gesture_EventHandler(IntPtr L, Gesture.EventHandler o) => ToLua.Push(L, o);

    /// <summary>
    /// OnValidateInput's Invoke(string, int, char) returns char, giving Fn3&lt;string, int, char,
    /// char&gt;: the added char reaches Lua as a one-character string, and the Lua result becomes a
    /// char through To, so "" yields '\0'.
    /// </summary>
    public InputField.OnValidateInput UnityEngine_UI_InputField_OnValidateInput(LuaFunction f, LuaTable s, bool b) => Make<InputField.OnValidateInput>(f, s, b);
    bool Check_UnityEngine_UI_InputField_OnValidateInput(IntPtr L, int p) => Check<InputField.OnValidateInput>(L, p);
    void Push_UnityEngine_UI_InputField_OnValidateInput(IntPtr L, InputField.OnValidateInput o) => ToLua.Push(L, o);

    /// <summary>
    /// WillRenderCanvases has no parameters and binds to Act0.
    /// </summary>
    public Canvas.WillRenderCanvases UnityEngine_Canvas_WillRenderCanvases(LuaFunction f, LuaTable s, bool b) => Make<Canvas.WillRenderCanvases>(f, s, b);
    bool Check_UnityEngine_Canvas_WillRenderCanvases(IntPtr L, int p) => Check<Canvas.WillRenderCanvases>(L, p);
    void Push_UnityEngine_Canvas_WillRenderCanvases(IntPtr L, Canvas.WillRenderCanvases o) => ToLua.Push(L, o);

    public EmojiText.VoidOnHrefClick EmojiText_VoidOnHrefClick(LuaFunction f, LuaTable s, bool b) => Make<EmojiText.VoidOnHrefClick>(f, s, b);
    bool Check_EmojiText_VoidOnHrefClick(IntPtr L, int p) => Check<EmojiText.VoidOnHrefClick>(L, p);
    void Push_EmojiText_VoidOnHrefClick(IntPtr L, EmojiText.VoidOnHrefClick o) => ToLua.Push(L, o);

    public cn.sharesdk.unity3d.ShareSDK.EventHandler cn_sharesdk_unity3d_ShareSDK_EventHandler(LuaFunction f, LuaTable s, bool b) => Make<cn.sharesdk.unity3d.ShareSDK.EventHandler>(f, s, b);
    bool Check_cn_sharesdk_unity3d_ShareSDK_EventHandler(IntPtr L, int p) => Check<cn.sharesdk.unity3d.ShareSDK.EventHandler>(L, p);
    void Push_cn_sharesdk_unity3d_ShareSDK_EventHandler(IntPtr L, cn.sharesdk.unity3d.ShareSDK.EventHandler o) => ToLua.Push(L, o);

    /// <summary>
    /// LowMemoryCallback takes nothing and binds to Act0.
    /// </summary>
    public Application.LowMemoryCallback UnityEngine_Application_LowMemoryCallback(LuaFunction f, LuaTable s, bool b) => Make<Application.LowMemoryCallback>(f, s, b);
    bool Check_UnityEngine_Application_LowMemoryCallback(IntPtr L, int p) => Check<Application.LowMemoryCallback>(L, p);
    void Push_UnityEngine_Application_LowMemoryCallback(IntPtr L, Application.LowMemoryCallback o) => ToLua.Push(L, o);

    /// <summary>
    /// AdvertisingIdentifierCallback passes its id string, tracking flag and error message through
    /// Act3&lt;string, bool, string&gt;.
    /// </summary>
    public Application.AdvertisingIdentifierCallback UnityEngine_Application_AdvertisingIdentifierCallback(LuaFunction f, LuaTable s, bool b) => Make<Application.AdvertisingIdentifierCallback>(f, s, b);
    bool Check_UnityEngine_Application_AdvertisingIdentifierCallback(IntPtr L, int p) => Check<Application.AdvertisingIdentifierCallback>(L, p);
    void Push_UnityEngine_Application_AdvertisingIdentifierCallback(IntPtr L, Application.AdvertisingIdentifierCallback o) => ToLua.Push(L, o);

    /// <summary>
    /// LogCallback passes the message, stack trace and LogType through Act3.
    /// </summary>
    public Application.LogCallback UnityEngine_Application_LogCallback(LuaFunction f, LuaTable s, bool b) => Make<Application.LogCallback>(f, s, b);
    bool Check_UnityEngine_Application_LogCallback(IntPtr L, int p) => Check<Application.LogCallback>(L, p);
    void Push_UnityEngine_Application_LogCallback(IntPtr L, Application.LogCallback o) => ToLua.Push(L, o);

    /// <summary>
    /// Invoker resolves each of these types lazily, on the first delegate made for it, so their
    /// Invoke signatures are inspected only then.
    /// </summary>
    public TMG.QAVEnterRoomComplete TencentMobileGaming_QAVEnterRoomComplete(LuaFunction f, LuaTable s, bool b) => Make<TMG.QAVEnterRoomComplete>(f, s, b);
    bool Check_TencentMobileGaming_QAVEnterRoomComplete(IntPtr L, int p) => Check<TMG.QAVEnterRoomComplete>(L, p);
    void Push_TencentMobileGaming_QAVEnterRoomComplete(IntPtr L, TMG.QAVEnterRoomComplete o) => ToLua.Push(L, o);

    public TMG.QAVExitRoomComplete TencentMobileGaming_QAVExitRoomComplete(LuaFunction f, LuaTable s, bool b) => Make<TMG.QAVExitRoomComplete>(f, s, b);
    bool Check_TencentMobileGaming_QAVExitRoomComplete(IntPtr L, int p) => Check<TMG.QAVExitRoomComplete>(L, p);
    void Push_TencentMobileGaming_QAVExitRoomComplete(IntPtr L, TMG.QAVExitRoomComplete o) => ToLua.Push(L, o);

    public TMG.QAVRoomDisconnect TencentMobileGaming_QAVRoomDisconnect(LuaFunction f, LuaTable s, bool b) => Make<TMG.QAVRoomDisconnect>(f, s, b);
    bool Check_TencentMobileGaming_QAVRoomDisconnect(IntPtr L, int p) => Check<TMG.QAVRoomDisconnect>(L, p);
    void Push_TencentMobileGaming_QAVRoomDisconnect(IntPtr L, TMG.QAVRoomDisconnect o) => ToLua.Push(L, o);

    public TMG.QAVEndpointsUpdateInfo TencentMobileGaming_QAVEndpointsUpdateInfo(LuaFunction f, LuaTable s, bool b) => Make<TMG.QAVEndpointsUpdateInfo>(f, s, b);
    bool Check_TencentMobileGaming_QAVEndpointsUpdateInfo(IntPtr L, int p) => Check<TMG.QAVEndpointsUpdateInfo>(L, p);
    void Push_TencentMobileGaming_QAVEndpointsUpdateInfo(IntPtr L, TMG.QAVEndpointsUpdateInfo o) => ToLua.Push(L, o);

    public TMG.QAVOnRoomTypeChangedEvent TencentMobileGaming_QAVOnRoomTypeChangedEvent(LuaFunction f, LuaTable s, bool b) => Make<TMG.QAVOnRoomTypeChangedEvent>(f, s, b);
    bool Check_TencentMobileGaming_QAVOnRoomTypeChangedEvent(IntPtr L, int p) => Check<TMG.QAVOnRoomTypeChangedEvent>(L, p);
    void Push_TencentMobileGaming_QAVOnRoomTypeChangedEvent(IntPtr L, TMG.QAVOnRoomTypeChangedEvent o) => ToLua.Push(L, o);

    public TMG.QAVAudioRouteChangeCallback TencentMobileGaming_QAVAudioRouteChangeCallback(LuaFunction f, LuaTable s, bool b) => Make<TMG.QAVAudioRouteChangeCallback>(f, s, b);
    bool Check_TencentMobileGaming_QAVAudioRouteChangeCallback(IntPtr L, int p) => Check<TMG.QAVAudioRouteChangeCallback>(L, p);
    void Push_TencentMobileGaming_QAVAudioRouteChangeCallback(IntPtr L, TMG.QAVAudioRouteChangeCallback o) => ToLua.Push(L, o);

    public TMG.QAVRecordFileCompleteCallback TencentMobileGaming_QAVRecordFileCompleteCallback(LuaFunction f, LuaTable s, bool b) => Make<TMG.QAVRecordFileCompleteCallback>(f, s, b);
    bool Check_TencentMobileGaming_QAVRecordFileCompleteCallback(IntPtr L, int p) => Check<TMG.QAVRecordFileCompleteCallback>(L, p);
    void Push_TencentMobileGaming_QAVRecordFileCompleteCallback(IntPtr L, TMG.QAVRecordFileCompleteCallback o) => ToLua.Push(L, o);

    public TMG.QAVUploadFileCompleteCallback TencentMobileGaming_QAVUploadFileCompleteCallback(LuaFunction f, LuaTable s, bool b) => Make<TMG.QAVUploadFileCompleteCallback>(f, s, b);
    bool Check_TencentMobileGaming_QAVUploadFileCompleteCallback(IntPtr L, int p) => Check<TMG.QAVUploadFileCompleteCallback>(L, p);
    void Push_TencentMobileGaming_QAVUploadFileCompleteCallback(IntPtr L, TMG.QAVUploadFileCompleteCallback o) => ToLua.Push(L, o);

    public TMG.QAVDownloadFileCompleteCallback TencentMobileGaming_QAVDownloadFileCompleteCallback(LuaFunction f, LuaTable s, bool b) => Make<TMG.QAVDownloadFileCompleteCallback>(f, s, b);
    bool Check_TencentMobileGaming_QAVDownloadFileCompleteCallback(IntPtr L, int p) => Check<TMG.QAVDownloadFileCompleteCallback>(L, p);
    void Push_TencentMobileGaming_QAVDownloadFileCompleteCallback(IntPtr L, TMG.QAVDownloadFileCompleteCallback o) => ToLua.Push(L, o);

    public TMG.QAVPlayFileCompleteCallback TencentMobileGaming_QAVPlayFileCompleteCallback(LuaFunction f, LuaTable s, bool b) => Make<TMG.QAVPlayFileCompleteCallback>(f, s, b);
    bool Check_TencentMobileGaming_QAVPlayFileCompleteCallback(IntPtr L, int p) => Check<TMG.QAVPlayFileCompleteCallback>(L, p);
    void Push_TencentMobileGaming_QAVPlayFileCompleteCallback(IntPtr L, TMG.QAVPlayFileCompleteCallback o) => ToLua.Push(L, o);

    public TMG.QAVSpeechToTextCallback TencentMobileGaming_QAVSpeechToTextCallback(LuaFunction f, LuaTable s, bool b) => Make<TMG.QAVSpeechToTextCallback>(f, s, b);
    bool Check_TencentMobileGaming_QAVSpeechToTextCallback(IntPtr L, int p) => Check<TMG.QAVSpeechToTextCallback>(L, p);
    void Push_TencentMobileGaming_QAVSpeechToTextCallback(IntPtr L, TMG.QAVSpeechToTextCallback o) => ToLua.Push(L, o);
}
