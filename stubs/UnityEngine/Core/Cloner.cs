// Stand-in for the engine's Instantiate copy (UnityEngine): clones an object tree with its components and their values.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly object Skip = new object();

        internal static GameObject CloneTree(GameObject src)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneObject(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);
            List<GameObject> tree = root.transform.Subtree();
            foreach (GameObject g in tree)
            {
                g.m_InWorld = true;
                World.Objects.Add(g);
            }
            World.ApplyActivation(tree, new bool[tree.Count]);
            return root;
        }

        private static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            map[src] = go;
            if (src.transform is RectTransform) go.AddComponent(typeof(RectTransform));
            go.transform.CopyValues(src.transform);
            map[src.transform] = go.transform;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                go.m_Components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.transform.m_Children) CloneObject(child.gameObject, go.transform, map, pairs);
            return go;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
        }

        /// <summary>
        /// Copies the saved values: every field of the stand-in components, the public fields of the project's scripts. Delegates (runtime listeners) and non-serializable objects are not copied.
        /// </summary>
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            bool stub = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    // Outside the stub assembly only public fields are copied, whereas Unity's
                    // Instantiate also copies private fields marked [SerializeField].
                    if (!stub && !f.IsPublic) continue;
                    object v = CopyValue(f.GetValue(from), map, depth);
                    if (v != Skip) f.SetValue(to, v);
                }
            }
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out Object n) ? n : uo;
            Type type = v.GetType();
            // Values nested more than 8 levels below the component are not copied, a lower cutoff
            // than Unity's serialization depth limit of 10.
            if (v is Delegate || depth > 8) return Skip;
            if (type.IsValueType || v is string) return v;
            if (v is Array arr)
            {
                if (typeof(Delegate).IsAssignableFrom(type.GetElementType())) return Skip;
                Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e = CopyValue(arr.GetValue(i), map, depth + 1);
                    if (e != Skip) copy.SetValue(e, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (typeof(Delegate).IsAssignableFrom(type.GetGenericArguments()[0])) return Skip;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v)
                {
                    object ce = CopyValue(e, map, depth + 1);
                    copy.Add(ce == Skip ? null : ce);
                }
                return copy;
            }
            if (type.IsSerializable && !(v is IDictionary) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }
    }
}
