/*
 * A view counts as 3D exactly when its wrapper implements IView3D.
 */
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.Extensions
{
    internal static class ViewExtensions
    {
        public static bool Is3D(this IView view) => view is IView3D;
    }
}
