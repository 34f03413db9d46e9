// Stand-in for the library CraneGame: the scripts only name this namespace in a using and use nothing from it.
namespace CraneGame
{
    internal static class NamespaceMarker { }
}
