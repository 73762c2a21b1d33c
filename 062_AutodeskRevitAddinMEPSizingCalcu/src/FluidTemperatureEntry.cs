/*
 * Holds fluid density and viscosity for one temperature, and ToString returns DisplayText so the
 * entry prints as that text.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>Temperature-keyed fluid density and dynamic viscosity.</summary>
public record FluidTemperatureEntry(
    double Temperature,
    double Density,
    double Viscosity,
    string DisplayText)
{
    public override string ToString() => DisplayText;
}
