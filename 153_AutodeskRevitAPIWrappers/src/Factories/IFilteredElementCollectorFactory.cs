/*
 * Creates a filtered element collector wrapper for the given document.
 */
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.Factories
{
    public interface IFilteredElementCollectorFactory
    {
        IFilteredElementCollector Create(IDocument document);
    }
}
