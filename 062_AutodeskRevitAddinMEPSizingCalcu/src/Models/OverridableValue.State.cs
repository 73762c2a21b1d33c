namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models
{
    public sealed partial class OverridableValue<V, T>
    {
        // True while Value returns the override rather than the carrier's value.
        private bool _UseOverride;
    }
}
