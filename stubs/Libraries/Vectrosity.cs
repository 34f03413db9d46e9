// Stand-in for the library Vectrosity: the scripts only name this namespace in a using and use nothing from it.
namespace Vectrosity
{
    internal static class NamespaceMarker { }
}
