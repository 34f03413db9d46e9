// Stand-in for the library Spine: the scripts only name this namespace in a using and use nothing from it.
namespace Spine
{
    internal static class NamespaceMarker { }
}
