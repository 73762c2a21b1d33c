/*
 * Returns the underlying Revit object of a wrapper as reference type T.
 */
namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IRevitAdapter
    {
        T ToRevit<T>() where T : class;
    }
}
