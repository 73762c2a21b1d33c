using System;
using System.Linq;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;

namespace Autodesk.Revit.Issues.Management.Helpers;

public class ModelUnitsProvider : IModelUnitsProvider
{
    private readonly ISpecTypeIdStatic _specTypeIdAdapter;
    private readonly IUnitTypeIdStatic _unitTypeIdAdapter;

    public ModelUnitsProvider(ISpecTypeIdStatic specTypeIdAdapter, IUnitTypeIdStatic unitTypeIdAdapter)
    {
        _specTypeIdAdapter = specTypeIdAdapter;
        _unitTypeIdAdapter = unitTypeIdAdapter;
    }

    /// <summary>
    /// Treats the model as metric only when length uses one of the listed metric units; every other
    /// unit counts as imperial, and so does a missing document.
    /// </summary>
    public bool IsMetric(IDocument? currentDocument)
    {
        if (currentDocument == null)
        {
            return false;
        }

        // Only the length format is checked; other spec types may use different units.
        IForgeTypeId unitTypeId = currentDocument.GetUnits().GetFormatOptions(_specTypeIdAdapter.Length).GetUnitTypeId();
        IForgeTypeId[] metricUnits =
        {
            _unitTypeIdAdapter.Meters,
            _unitTypeIdAdapter.Decimeters,
            _unitTypeIdAdapter.Centimeters,
            _unitTypeIdAdapter.Millimeters,
            _unitTypeIdAdapter.MetersCentimeters
        };
        // Compares by name rather than by reference, since each adapter call may return a new id
        // object.
        return metricUnits.Any(u => u.NameEquals(unitTypeId));
    }
}
