/*
 * Creates a two-dimensional UV bounding box from its minimum and maximum u and v values.
 */
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.Factories
{
    public interface IBoundingBoxUVAdapterFactory
    {
        IBoundingBoxUV Create(double min_u, double min_v, double max_u, double max_v);
    }
}
