// Stand-in for the library FrameWork.Util: the scripts only name this namespace in a using and use nothing from it.
namespace FrameWork.Util
{
    internal static class NamespaceMarker { }
}
