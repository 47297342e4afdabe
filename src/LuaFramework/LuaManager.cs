using System;
using System.Collections.Generic;
using LuaInterface;
using LuaFramework;
using UnityEngine;
using System.IO;

namespace LuaFramework
{
    public class LuaManager : Manager
    {

        LuaState lua;
        LuaLoader loader;
        LuaLooper loop = null;

        static HashSet<string> m_ChangeFileList = new HashSet<string>();

        static bool m_bHaveChange = false;
        System.IO.FileSystemWatcher m_Watcher = new FileSystemWatcher();

        // Use this for initialization
        void Awake()
        {       
            loader = new LuaLoader();
            lua = new LuaState();
            this.OpenLibs();
            lua.LuaSetTop(0);

            LuaBinder.Bind(lua);
            DelegateFactory.Init();
            LuaCoroutine.Register(lua, this);
            if (AppConst.DebugMode)
            {
                m_Watcher.Path = AppConst.FrameworkRoot + "/Lua";
                m_Watcher.Filter = "*.lua";
                m_Watcher.IncludeSubdirectories = true;
                m_Watcher.Changed += OnChanged;
                m_Watcher.EnableRaisingEvents = true;
            }
        }
        void Update()
        {
            if (m_bHaveChange) UpdateChangeLuaFile();
        }
        public override void LaunchInitialize()
        {
            InitStart();
            Debug.Log("开始加载函数");
            DoFile("Logic/Game");
            DoFile("Logic/Network");
        }

        static void OnChanged(object source, FileSystemEventArgs e)
        {
            lock (m_ChangeFileList)
            {
                m_bHaveChange = true;
                m_ChangeFileList.Add(e.Name);
            }

        }

        public void UpdateChangeLuaFile()
        {
            lock (m_ChangeFileList)
            {
                m_bHaveChange = false;
                string luaRootPath = AppConst.FrameworkRoot+"/Lua/";
                luaRootPath = luaRootPath.Replace("/", "\\");
                string luaExtension = ".lua";

                foreach (string value in m_ChangeFileList)
                {

                    string reloadpath = value.Replace(luaRootPath, string.Empty).Replace(luaExtension, string.Empty);
                    string moduleName = reloadpath.Replace("\\", ".");

                    if (!reloadpath.Equals(string.Empty))
                    {
                        lua.ReLoad(moduleName);
                    }
                }
                m_ChangeFileList.Clear();
            }
        }

        public void InitStart()
        {
            InitLuaPath();
            TryLoadLua();
            StartMain();
            StartLooper();
        }
        /// <summary>
        /// 检查是否打开bundle模式，并适当加载
        /// </summary>
        public void TryLoadLua()
        {
            if (loader.beZip)
            {
                if (loader.isSingleBundle)
                {
                    InitLuaBundle(0);
                    lua.Start();
                }
                else
                {
                    //先尝试加载64位lua
                    try
                    {
                        Util.Log("try load 64 bit lua");
                        InitLuaBundle(64);
                        lua.Start();
                    }
                    catch (System.Exception)
                    {
                        Util.Log("try load 32 bit lua");
                        InitLuaBundle(32);
                        lua.Start();
                    }

                }
            }
            else
            {
                lua.Start();//加载LuaFile  
            }
        }

        //cjson 比较特殊，只new了一个table，没有注册库，这里注册一下
        protected void OpenCJson()
        {
            lua.LuaGetField(LuaIndexes.LUA_REGISTRYINDEX, "_LOADED");
            lua.OpenLibs(LuaDLL.luaopen_cjson);
            lua.LuaSetField(-2, "cjson");

            lua.OpenLibs(LuaDLL.luaopen_cjson_safe);
            lua.LuaSetField(-2, "cjson.safe");
        }

        void StartLooper()
        {
            loop = gameObject.AddComponent<LuaLooper>();
            loop.luaState = lua;
        }

        void StartMain()
        {
            lua.DoFile("Main.lua");

            LuaFunction main = lua.GetFunction("Main", true);
            main.Call();
            main.Dispose();
            main = null;
        }

        void OpenLibs()
        {
            lua.OpenLibs(LuaDLL.luaopen_pb);
            lua.OpenLibs(LuaDLL.luaopen_lpeg);
            lua.OpenLibs(LuaDLL.luaopen_socket_core);
            OpenCJson();
        }
        void InitLuaPath()
        {
            if (AppConst.DebugMode)
            {
              
                string rootPath = AppConst.FrameworkRoot;

                //配置本地Lua路径
                lua.AddSearchPath(rootPath + "/Lua");
                lua.AddSearchPath(rootPath + "/ToLua/Lua");
            }
            else
            {
                string rootPath = Util.DataPath;
                lua.AddSearchPath(rootPath + "lua");
            }
        }

        //初始化加载第三方库
        void InitLuaBundle(int bit = 0)
        {
            if (bit == 0)
            {
#if UNITY_IOS && !EDITOR_PC

#else
              loader.AddBundle("lua/lua.unity3d");
#endif
            }
            else
            {
                loader.AddAllBundle("lua/" + bit + "bit/");
            }
        }
        
        public void DoFile(string filename)
        {
            lua.DoFile(filename);
        }

        /// <summary>
        /// 执行Lua方法
        /// </summary>
        public object[] CallFunction(string funcName, params object[] args)
        {
            LuaFunction func = lua.GetFunction(funcName, true);
            if (func != null)
            {
                object[] result = func.LazyCall(args);
                func.Dispose();
                return result;
            }
            return null;
        }

        public void LuaGC()
        {
            lua.LuaGC(LuaGCOptions.LUA_GCCOLLECT, 0);
        }

        void OnDestroy()
        {
            m_Watcher.Dispose();
            if (loop != null)
            {
                loop.Destroy();
                loop = null;
            }

            if (lua != null)
            {
                lua.Dispose();
            }
            lua = null;
            loader = null;
        }
    }
}
