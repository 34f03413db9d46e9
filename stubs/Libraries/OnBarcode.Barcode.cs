// Stand-in for the library OnBarcode.Barcode: the scripts only name this namespace in a using and use nothing from it.
namespace OnBarcode.Barcode
{
    internal static class NamespaceMarker { }
}
