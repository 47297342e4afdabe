// Stand-in for tolua's LuaFileUtils (LuaInterface): the search paths ("dir/?.lua") that DoFile and require read Lua files through.
// LuaLoader (src) derives from it; the newest instance is the one LuaState uses.
using System.Collections.Generic;
using System.IO;

namespace LuaInterface
{
    public class LuaFileUtils
    {
        protected static LuaFileUtils instance = null;
        public bool beZip = false;
        List<string> searchPaths = new List<string>();

        public LuaFileUtils()
        {
            instance = this;
        }

        public static LuaFileUtils Instance
        {
            get
            {
                if (instance == null) instance = new LuaFileUtils();
                return instance;
            }
        }

        static string Pattern(string path)
        {
            path = path.Replace('\\', '/');
            return path.EndsWith("?.lua") ? path : path.TrimEnd('/') + "/?.lua";
        }

        public bool AddSearchPath(string path, bool front = false)
        {
            path = Pattern(path);
            if (searchPaths.Contains(path)) return false;
            if (front) searchPaths.Insert(0, path); else searchPaths.Add(path);
            return true;
        }

        /// <summary>The full path of a file given as "Main.lua", "Logic/Game" or an absolute path; null if no search path has it.</summary>
        internal string FindFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return null;
            fileName = fileName.Replace('\\', '/');
            if (Path.IsPathRooted(fileName) && File.Exists(fileName)) return fileName;
            if (fileName.EndsWith(".lua")) fileName = fileName.Substring(0, fileName.Length - 4);
            foreach (string p in searchPaths)
            {
                string full = p.Replace("?", fileName);
                if (File.Exists(full)) return full;
            }
            return null;
        }

        public virtual byte[] ReadFile(string fileName)
        {
            string path = FindFile(fileName);
            return path != null ? File.ReadAllBytes(path) : null;
        }

        public virtual void Dispose()
        {
            if (instance == this) instance = null;
            searchPaths.Clear();
        }
    }
}
