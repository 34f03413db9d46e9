// Stand-in for the library Spine.Unity: the scripts only name this namespace in a using and use nothing from it.
namespace Spine.Unity
{
    internal static class NamespaceMarker { }
}
