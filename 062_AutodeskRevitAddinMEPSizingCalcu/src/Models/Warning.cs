/*
 * An immutable warning message attached to a size row.
 */
namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models;

public sealed record Warning(string Message);
