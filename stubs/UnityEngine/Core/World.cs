// Stand-in for the engine's scene world (UnityEngine): object list, life cycle messages by reflection, destroys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static IEnumerable<GameObject> Roots { get { return Objects.Where(g => g.transform.m_Parent == null && !g.m_Destroyed); } }

        internal static int RootIndex(Transform t) { return Roots.Select(g => g.transform).ToList().IndexOf(t); }

        /// <summary>The message method by name (base classes too); with an argument one taking it is preferred.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
        {
            string key = type.FullName + "::" + name + (hasArg ? "/1" : "/0");
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length == (hasArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
                    if (found != null) break;
                }
                s_Methods[key] = found;
                return found;
            }
        }

        /// <summary>Calls a message method if the behaviour has it; exceptions are logged as the engine does.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { hasArg ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": " + e.Message);
            }
            return true;
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.m_InWorld && c.gameObject.activeInHierarchy) Wake(mb);
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !b.gameObject.m_InWorld || !b.gameObject.activeInHierarchy || !mb.m_Awoken) return;
            if (b.m_Enabled) Wake(mb);
            else Disable(mb);
        }

        /// <summary>After a change of active state or parent: wake what became active, disable what became inactive.</summary>
        internal static void ApplyActivation(List<GameObject> tree, bool[] before)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject go = tree[i];
                if (!go.m_InWorld || go.m_Destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                    if (now) Wake(mb);
                    else
                    {
                        Disable(mb);
                        Scheduler.StopAll(mb);
                    }
                }
            }
        }

        internal static void DestroyLater(Object obj)
        {
            lock (s_PendingDestroy) s_PendingDestroy.Add(obj);
        }

        /// <summary>Runs the destroys asked for during the frame (end of frame).</summary>
        internal static void FlushDestroys()
        {
            List<Object> due;
            lock (s_PendingDestroy)
            {
                due = s_PendingDestroy.ToList();
                s_PendingDestroy.Clear();
            }
            foreach (Object o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.transform.Subtree();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c);
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.m_Destroyed = true;
                    Objects.Remove(g);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (c.gameObject.m_InWorld)
                {
                    Disable(mb);
                    if (mb.m_Awoken) Call(mb, "OnDestroy");
                }
                Scheduler.StopAll(mb);
            }
            c.m_Destroyed = true;
        }

        internal static void Clear()
        {
            foreach (GameObject go in Roots.ToList()) DestroyNow(go);
            Objects.Clear();
            lock (s_PendingDestroy) s_PendingDestroy.Clear();
        }
    }
}
