/*
 * Passes this object's physics contacts to a Lua callback on the project manager's Lua game,
 * sending both objects' names. The call is skipped when the Lua game or its callback is null.
 */
using UnityEngine;
using DG.Tweening;
using LuaInterface;

public class MonoActor : MonoBehaviour
{
    public int ToPathId = 0;
    public int nowWayPoint = 0;
    public int toWayPoint = 0;
    public string mSyncFsm = string.Empty;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (ProjectManager.Instance.m_LuaGame != null && ProjectManager.Instance.m_LuaGame.OnTriggerEnter != null)
        {
            ProjectManager.Instance.m_LuaGame.OnTriggerEnter.Call(gameObject.name, other.gameObject.name);
        }
    }

    /// <summary>
    /// Solid collisions go to the same trigger callback, so Lua cannot tell the two apart.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (ProjectManager.Instance.m_LuaGame != null && ProjectManager.Instance.m_LuaGame.OnTriggerEnter != null)
        {
            ProjectManager.Instance.m_LuaGame.OnTriggerEnter.Call(gameObject.name, collision.gameObject.name);
        }
    }
}
