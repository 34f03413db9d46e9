// Stand-in for the Sfs2X client library's Sfs2X.Logging: the scripts only name this namespace in a
// using and use nothing from it.
namespace Sfs2X.Logging
{
    internal static class NamespaceMarker { }
}
