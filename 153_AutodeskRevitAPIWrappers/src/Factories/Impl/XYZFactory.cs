/*
 * Wraps a new native XYZ, built from the three given coordinates, in an XYZAdapter.
 */
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;

namespace Autodesk.Revit.API.Wrappers.Factories.Impl;

/// <inheritdoc/>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class XYZFactory : IXYZFactory
{
    /// <inheritdoc/>
    public IXYZ Create(double x, double y, double z)
    {
        return new XYZAdapter(new Autodesk.Revit.DB.XYZ(x, y, z));
    }
}
