/*
 * Reports whether a document, which may be null, uses metric units.
 */
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.Helpers
{
    public interface IModelUnitsProvider
    {
        bool IsMetric(IDocument? currentDocument);
    }
}
