using Autodesk.FCC.Abstractions;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core;

/// <summary>Simple immutable point implementation for Core when Revit XYZ is not available.</summary>
internal sealed record SimpleXYZ(double X, double Y, double Z) : IXYZ;
