/*
 * Creates a point or vector wrapper from its x, y and z coordinates.
 */
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.API.Wrappers.Factories
{
    public interface IXYZFactory
    {
        IXYZ Create(double x, double y, double z);
    }
}
