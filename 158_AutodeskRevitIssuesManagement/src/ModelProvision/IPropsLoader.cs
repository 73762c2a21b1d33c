/*
 * Gets the load information needed to fetch properties for a document.
 */
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.ModelProvision;

public interface IPropsLoader
{
    ModelPropsLoadInfo GetModelPropsLoadInfo(IDocument document);
}
