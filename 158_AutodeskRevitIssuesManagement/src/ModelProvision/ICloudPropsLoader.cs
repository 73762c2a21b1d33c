/*
 * Props loader that asynchronously loads issue model properties for a permanent id.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.ModelProvision;

public interface ICloudPropsLoader: IPropsLoader
{
    Task<IssueModelProps> LoadPropsAsync(PermanentId permanentId, CancellationToken cancellationToken = default);
}
