// Stand-in for the engine's saved scenes and prefabs (UnityEngine): builds an object tree from a plain .view file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// One object a line, parents first: "[!]path: Type Type = initial text" ("!" = inactive). The objects are
    /// built outside the world (an asset); Place puts them in it.
    /// </summary>
    internal static class ViewLoader
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static List<GameObject> Build(string file)
        {
            Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
            List<GameObject> roots = new List<GameObject>();
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(file))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string text = null;
                int eq = line.IndexOf(" = ", StringComparison.Ordinal);
                if (eq >= 0)
                {
                    text = line.Substring(eq + 3).Replace("\\n", "\n");
                    line = line.Substring(0, eq);
                }
                bool inactive = line.StartsWith("!");
                if (inactive) line = line.Substring(1);
                int colon = line.IndexOf(':');
                string path = (colon >= 0 ? line.Substring(0, colon) : line).Trim();
                string[] types = colon >= 0 ? line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];

                int slash = path.LastIndexOf('/');
                GameObject parent = null;
                if (slash >= 0 && !byPath.TryGetValue(path.Substring(0, slash), out parent))
                {
                    throw new InvalidDataException(file + ":" + lineNo + ": parent of " + path + " is not listed before it");
                }
                GameObject go = new GameObject(path.Substring(slash + 1), false);
                go.m_ActiveSelf = !inactive;
                if (parent != null)
                {
                    go.transform.m_Parent = parent.transform;
                    parent.transform.m_Children.Add(go.transform);
                }
                else roots.Add(go);
                byPath[path] = go;

                List<Component> added = new List<Component>();
                foreach (string typeName in types)
                {
                    Type t = FindType(typeName);
                    if (t == null) throw new InvalidDataException(file + ":" + lineNo + ": unknown component type " + typeName);
                    // A type named twice on one line, or already on the object, yields one shared
                    // component here, while engine objects can carry several components of one
                    // type.
                    added.Add(go.GetComponent(t) ?? go.AddComponent(t));
                }
                // Of a line's saved values only this one text is set, on the first added component
                // with a writable public string property named text; the engine's scenes and
                // prefabs restore every serialized field of every component.
                if (text != null) SetText(added, text, file, lineNo);
            }
            return roots;
        }

        /// <summary>Puts built objects into the world: they become scene objects and wake up.</summary>
        internal static void Place(List<GameObject> roots)
        {
            List<GameObject> tree = roots.SelectMany(r => r.transform.Subtree()).ToList();
            foreach (GameObject g in tree)
            {
                g.m_InWorld = true;
                World.Objects.Add(g);
            }
            World.ApplyActivation(tree, new bool[tree.Count]);
        }

        private static void SetText(List<Component> comps, string text, string file, int lineNo)
        {
            foreach (Component c in comps)
            {
                PropertyInfo p = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.CanWrite && p.PropertyType == typeof(string))
                {
                    p.SetValue(c, text);
                    return;
                }
            }
            throw new InvalidDataException(file + ":" + lineNo + ": no component with a text on this line");
        }

        /// <summary>A component type by simple name over the loaded assemblies (Stubs, Assembly-CSharp, ...).</summary>
        internal static Type FindType(string name)
        {
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out Type found)) return found;
                try
                {
                    Assembly.Load("Assembly-CSharp");
                }
                catch (IOException)
                {
                }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    found = types.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
                    if (found != null) break;
                }
                if (found != null) s_Types[name] = found;
                return found;
            }
        }
    }
}
