/*
 * Base for managers: subclasses implement LaunchInitialize; LuaInitialize is optional.
 */
using UnityEngine;

public abstract class Manager : MonoBehaviour {
    public abstract void LaunchInitialize();

    public virtual void LuaInitialize()
    {

    }
}
