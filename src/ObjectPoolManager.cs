using UnityEngine;

/// <summary>
/// Attached by ProjectManager for the Lua game's object pools; nothing in C# uses it yet.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
}
