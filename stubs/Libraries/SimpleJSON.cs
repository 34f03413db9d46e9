// Stand-in for the library SimpleJSON: the scripts only name this namespace in a using and use nothing from it.
namespace SimpleJSON
{
    internal static class NamespaceMarker { }
}
