using System.ComponentModel;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models
{
    /// <summary>
    /// A value taken from the model unless the user overrides it.
    /// </summary>
    public interface IOverridableValue<V> : INotifyPropertyChanged where V : struct
    {
        V? UnderridingValue { get; }
        bool IsOverride { get; set; }
        V OverrideValue { get; set; }
        V Value { get; }
    }
}
