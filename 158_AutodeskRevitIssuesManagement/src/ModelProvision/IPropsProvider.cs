/*
 * Two-step access to properties: get the load info for a document, then pass it in to fetch the
 * properties asynchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.ModelProvision;

public interface IPropsProvider
{
    ModelPropsLoadInfo GetModelPropsLoadInfo(IDocument document);
    Task<IssueModelProps> GetProps(ModelPropsLoadInfo loadInfo, CancellationToken cancellationToken);
}
