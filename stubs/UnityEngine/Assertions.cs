// Stands in for part of the Unity engine: UnityEngine.Assertions. The scripts only name this
// namespace in a using and call nothing from it.
namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker { }
}
