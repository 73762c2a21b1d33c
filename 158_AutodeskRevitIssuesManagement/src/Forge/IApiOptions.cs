/*
 * The base API address and the URI fragment used for issues endpoints.
 */
namespace Autodesk.Revit.Issues.Management.Forge
{
    public interface IApiOptions
    {
        string ForgeApiUri {get;}
        string IssuesApiUriFragment { get; }
    }
}
