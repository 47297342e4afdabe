/*
 * Enter names the object, adds a RechargeMgr, loads GameConfig, builds the view layers and sets
 * landscape before registering the two controllers. Those controllers' constructors open views and
 * subscribe to events, so they need ViewManager ready. Controllers are kept by name, and the first
 * registration of a name wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CSharpProject;

public class SmallProjectMgr : MonoSingleBase<SmallProjectMgr>
{
    public Dictionary<string, ControllerBase> _controllers = new Dictionary<string, ControllerBase>();

    public SmallProjectMgr()
    {

    }

    public void Enter()
    {
        gameObject.name = "[ SmallProjectMgr ]";
        gameObject.AddComponent<RechargeMgr>();
        GameConfig.Init();
        ViewManager.Init();
        ViewManager.SetScreenDirection(ScreenDirType.Landscape);
        Register("EnterGameCtrl", new EnterGameCtrl());
        Register("MainCtrl", new MainCtrl());
    }

    public void Register(string name,ControllerBase controllerBase)
    {
        if(_controllers.ContainsKey(name) == false)
        {
            _controllers.Add(name, controllerBase);
        }
    }

    public void EnterMain()
    {
        // An EndGame operation goes to MainModel before every view but the entry one is closed.
        GameDataMgr.SendOperation(new TrunCardOp() { operaType = OpertionType.EndGame });
        ViewManager.EnterMain();
    }

    public void Load<T>(string path, System.Action<T> callback) where T : UnityEngine.Object
    {
        // Resources paths carry no extension, so .png is stripped; a missing asset only logs, and
        // the callback is not called.
        path = path.Replace(".png", string.Empty);

        T model = Resources.Load<T>(path);
        if (model != null)
        {
            if (callback != null)
            {
                callback(model);
            }
        }
        else
        {
            Debug.LogError("Not Find Path : " + path);
        }
    }

    public void OnDestroy()
    {
        _controllers.Clear();
    }

    public ControllerBase GetController(string name)
    {
        if(_controllers.ContainsKey(name))
        {
            return _controllers[name];
        }
        return null;
    }
}
