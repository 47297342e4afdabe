/*
 * Static getters give code without a ProjectManager reference the managers stored on the
 * ProjectManager singleton. Each getter tests Instance for null, then returns that manager field
 * as is, so the result can still be null.
 */
namespace LuaFramework
{
    /// <summary>
    /// The managers ProjectManager attached; null before it has started.
    /// </summary>
    public static class LuaHelper
    {
        public static GameManager GetGameManager()
        {
            return ProjectManager.Instance == null ? null : ProjectManager.Instance.m_GameManager;
        }

        public static ResourceManager GetResManager()
        {
            return ProjectManager.Instance == null ? null : ProjectManager.Instance.m_ResourceManager;
        }

        public static ThreadManager GetThreadManager()
        {
            return ProjectManager.Instance == null ? null : ProjectManager.Instance.m_ThreadManager;
        }

        public static PlatformBridgeManager GetPlatformBridgeManager()
        {
            return ProjectManager.Instance == null ? null : ProjectManager.Instance.m_PlatformBridgeManager;
        }
    }
}
