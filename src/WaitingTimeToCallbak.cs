using UnityEngine;

/// <summary>
/// Attached by ProjectManager for the Lua game's timed callbacks; nothing in C# uses it yet.
/// </summary>
public class WaitingTimeToCallbak : MonoBehaviour
{
}
