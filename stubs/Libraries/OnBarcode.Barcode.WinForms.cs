// Stand-in for the library OnBarcode.Barcode.WinForms: the scripts only name this namespace in a using and use nothing from it.
namespace OnBarcode.Barcode.WinForms
{
    internal static class NamespaceMarker { }
}
