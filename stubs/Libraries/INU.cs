// Stand-in for the library INU: the scripts only name this namespace in a using and use nothing from it.
namespace INU
{
    internal static class NamespaceMarker { }
}
