using UnityEngine;

/// <summary>
/// The crash reporter's side of the bridge: its app id goes to the host in InitPlatformBridge.
/// </summary>
public class BuglyManager
{
    /// <summary>
    /// No crash reporter app is registered for this build, so the host gets an empty id.
    /// </summary>
    public static string BuglyAppID = string.Empty;
}

/// <summary>
/// Push notifications; their callbacks arrive on PlatformBridgeManager by name.
/// </summary>
public class PushManager
{
}

/// <summary>
/// Sharing component that ProjectManager attaches beside the other managers.
/// </summary>
public class ShareManager : MonoBehaviour
{
}

/// <summary>
/// Kind of code CreateUICodeAuto writes.
/// </summary>
public enum enCreateCodeType
{
    CSharp,
    Lua,
}
