/*
 * Builds a 3D view orientation from an eye position and its up and forward directions.
 */
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.API.Wrappers.Factories
{
    public interface IViewOrientation3DFactory
    {
        IViewOrientation3D Create(IXYZ eyePosition, IXYZ upDirection, IXYZ forwardDirection);
    }
}
