// Stand-in for the engine's UnityEngine.Networking namespace: the project only names it in a using directive.
namespace UnityEngine.Networking
{
    internal static class NetworkingNamespace
    {
    }
}
