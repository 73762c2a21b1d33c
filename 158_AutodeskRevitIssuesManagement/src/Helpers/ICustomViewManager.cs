/*
 * Gets or creates the custom issues view for a document and reports that view's name.
 */
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.Helpers
{
    public interface ICustomViewManager
    {
        IView GetOrCreateCustomIssuesView(IDocument document);
        string GetCustomIssuesViewName(IDocument document);
    }
}
