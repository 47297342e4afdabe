/*
 * Lazily creates one GameObject named after T and returns its T component as a shared instance.
 */
using UnityEngine;

public class MonoSingleBase<T> : MonoBehaviour where T : Component
{

    private static T _ins;
    public static T Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new GameObject(typeof(T).ToString()).AddComponent<T>();
            }
            return _ins;
        }
    }
}
