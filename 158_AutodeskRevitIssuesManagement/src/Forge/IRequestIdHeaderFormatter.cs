/*
 * Produces the value sent in a request id header.
 */
namespace Autodesk.Revit.Issues.Management.Forge
{
    public interface IRequestIdHeaderFormatter
    {
        public string GetRequestIdValue();
    }
}
