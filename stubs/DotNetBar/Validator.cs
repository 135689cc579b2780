// Stands in for DevComponents DotNetBar (commercial, not served): the namespace of its validators,
// which 015 IDataDisplayer.cs imports and uses nothing from; a namespace exists only through a type.
namespace DevComponents.DotNetBar.Validator
{
    internal static class NamespaceMarker
    {
    }
}
