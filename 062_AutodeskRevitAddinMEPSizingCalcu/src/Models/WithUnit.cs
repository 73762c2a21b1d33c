/*
 * Pairs a filter model with the Revit spec its values are measured in.
 */
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models;

public sealed record WithUnit<M>(M Model, ForgeTypeId Unit);
