/*
 * Turns a Revit View element into the IView interface.
 */
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.API.Wrappers.Factories
{
    public interface IViewFactory
    {
        IView Create(Autodesk.Revit.DB.View element);
    }
}
