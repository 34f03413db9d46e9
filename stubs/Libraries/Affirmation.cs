// Stand-in for the library Affirmation: the scripts only name this namespace in a using and use nothing from it.
namespace Affirmation
{
    internal static class NamespaceMarker { }
}
