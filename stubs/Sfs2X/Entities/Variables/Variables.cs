// Stand-in for the Sfs2X client library's Sfs2X.Entities.Variables: the scripts only name this
// namespace in a using and use nothing from it.
namespace Sfs2X.Entities.Variables
{
    internal static class NamespaceMarker { }
}
