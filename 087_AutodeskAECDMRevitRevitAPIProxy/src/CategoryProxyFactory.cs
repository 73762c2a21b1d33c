/*
 * Creates the ICategoryProxy for a Revit Category; a null category makes the CategoryProxy
 * constructor throw ArgumentNullException.
 */
using Autodesk.Revit.DB;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    internal static class CategoryProxyFactory
    {
        public static ICategoryProxy CreateCategoryProxy(Category category)
        {
            return new CategoryProxy(category);
        }
    }
}
