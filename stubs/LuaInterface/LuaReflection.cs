// Stand-in for tolua's reflection objects (LuaInterface): LuaField, LuaMethod, LuaConstructor, made in Lua by
// tolua.getfield(type, name), tolua.getmethod(type, name, argtypes...), tolua.getconstructor(type, argtypes...).
// A type is given as its full name, its registered class table, or a System.Type object.
using System;
using System.Reflection;

namespace LuaInterface
{
    public class LuaField
    {
        const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        FieldInfo fieldInfo;
        PropertyInfo property;
        Type kclass;

        internal LuaField(FieldInfo fi, Type t)
        {
            fieldInfo = fi;
            kclass = t;
        }

        internal LuaField(PropertyInfo property, Type t)
        {
            this.property = property;
            kclass = t;
        }

        bool IsStatic
        {
            get { return fieldInfo != null ? fieldInfo.IsStatic : (property.GetMethod ?? property.SetMethod).IsStatic; }
        }

        object Target(IntPtr L)
        {
            if (fieldInfo == null && property == null) throw new LuaException("the field has been destroyed");
            if (IsStatic) return null;
            object o = ToLua.CheckObject(L, 2, kclass);
            if (o == null) throw new LuaException("field " + Name + " needs an instance of " + kclass.FullName);
            return o;
        }

        string Name
        {
            get { return fieldInfo != null ? fieldInfo.Name : property.Name; }
        }

        /// <summary>Stack: the field, then the object unless static. Pushes the value.</summary>
        public int Get(IntPtr L)
        {
            object target = Target(L);
            ToLua.Push(L, fieldInfo != null ? fieldInfo.GetValue(target) : property.GetValue(target));
            return 1;
        }

        /// <summary>Stack: the field, the object unless static, the value.</summary>
        public int Set(IntPtr L)
        {
            object target = Target(L);
            int pos = target == null ? 2 : 3;
            Type vt = fieldInfo != null ? fieldInfo.FieldType : property.PropertyType;
            object v = ToLua.CheckValue(L, pos, vt);
            if (fieldInfo != null) fieldInfo.SetValue(target, v); else property.SetValue(target, v);
            if (target != null && target.GetType().IsValueType) ToLua.SetBack(L, 2, target);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        internal static int Create(IntPtr L)
        {
            Type t = LuaMethod.CheckTypeArg(L, 1);
            string name = ToLua.CheckString(L, 2);
            FieldInfo fi = t.GetField(name, Flags);
            if (fi != null)
            {
                ToLua.PushObject(L, new LuaField(fi, t));
                return 1;
            }
            // A property of that name is taken when no field matches, whereas tolua serves
            // properties through a separate tolua.getproperty and LuaProperty.
            PropertyInfo pi = t.GetProperty(name, Flags);
            if (pi != null) ToLua.PushObject(L, new LuaField(pi, t)); else LuaDLL.lua_pushnil(L);
            return 1;
        }
    }

    public class LuaMethod
    {
        const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        MethodInfo method;
        Type kclass;

        internal LuaMethod(MethodInfo md, Type t)
        {
            method = md;
            kclass = t;
        }

        /// <summary>Stack: the method, the object unless static, the arguments. Pushes the result if any.</summary>
        public int Call(IntPtr L)
        {
            if (method == null) throw new LuaException("the method has been destroyed");
            object target = null;
            int first = 2;
            if (!method.IsStatic)
            {
                target = ToLua.CheckObject(L, 2, kclass);
                if (target == null) throw new LuaException("method " + method.Name + " needs an instance of " + kclass.FullName);
                first = 3;
            }
            object[] args = CheckArgs(L, first, method.GetParameters(), method.Name);
            object ret = method.Invoke(target, args);
            if (method.ReturnType == typeof(void)) return 0;
            ToLua.Push(L, ret);
            return 1;
        }

        public void Destroy()
        {
            method = null;
        }

        internal static object[] CheckArgs(IntPtr L, int first, ParameterInfo[] ps, string name)
        {
            int count = LuaDLL.lua_gettop(L) - first + 1;
            if (count != ps.Length) throw new LuaException(string.Format("no overload for method '{0}' takes '{1}' arguments", name, count));
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) args[i] = ToLua.CheckValue(L, first + i, ps[i].ParameterType);
            return args;
        }

        internal static Type CheckTypeArg(IntPtr L, int pos)
        {
            Type t = null;
            switch ((LuaTypes)LuaDLL.lua_type(L, pos))
            {
                case LuaTypes.LUA_TSTRING:
                    string name = LuaDLL.lua_tostring(L, pos);
                    t = Type.GetType(name);
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (t != null) break;
                        t = a.GetType(name);
                    }
                    break;
                case LuaTypes.LUA_TTABLE:
                    t = LuaState.GetChecked(L).TypeOfClassTable(L, pos);
                    break;
                case LuaTypes.LUA_TUSERDATA:
                    t = ToLua.ToObject(L, pos) as Type;
                    break;
            }
            if (t == null) throw new LuaException(string.Format("bad argument #{0} (type name, class table or System.Type expected)", pos));
            return t;
        }

        internal static Type[] CheckTypeArgs(IntPtr L, int first)
        {
            int n = Math.Max(0, LuaDLL.lua_gettop(L) - first + 1);
            Type[] types = new Type[n];
            for (int i = 0; i < n; i++) types[i] = CheckTypeArg(L, first + i);
            return types;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        internal static int Create(IntPtr L)
        {
            Type t = CheckTypeArg(L, 1);
            string name = ToLua.CheckString(L, 2);
            MethodInfo mi = null;
            if (LuaDLL.lua_gettop(L) > 2)
            {
                mi = t.GetMethod(name, Flags, null, CheckTypeArgs(L, 3), null);
            }
            else
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name) continue;
                    mi = m;
                    break;
                }
            }
            if (mi != null) ToLua.PushObject(L, new LuaMethod(mi, t)); else LuaDLL.lua_pushnil(L);
            return 1;
        }
    }

    public class LuaConstructor
    {
        ConstructorInfo ctor;
        Type kclass;

        internal LuaConstructor(ConstructorInfo ci, Type t)
        {
            ctor = ci;
            kclass = t;
        }

        /// <summary>Stack: the constructor, the arguments. Pushes the new object.</summary>
        public int Call(IntPtr L)
        {
            if (kclass == null) throw new LuaException("the constructor has been destroyed");
            object o = ctor == null ? Activator.CreateInstance(kclass) : ctor.Invoke(LuaMethod.CheckArgs(L, 2, ctor.GetParameters(), kclass.Name));
            ToLua.Push(L, o);
            return 1;
        }

        public void Destroy()
        {
            ctor = null;
            kclass = null;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        internal static int Create(IntPtr L)
        {
            Type t = LuaMethod.CheckTypeArg(L, 1);
            Type[] types = LuaMethod.CheckTypeArgs(L, 2);
            ConstructorInfo ci = t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, types, null);
            if (ci != null || (t.IsValueType && types.Length == 0)) ToLua.PushObject(L, new LuaConstructor(ci, t)); else LuaDLL.lua_pushnil(L);
            return 1;
        }
    }
}
