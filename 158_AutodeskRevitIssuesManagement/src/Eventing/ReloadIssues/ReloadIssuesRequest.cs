/*
 * Parameterless request marked batchable, so consecutive queued reloads collapse into one.
 */
namespace Autodesk.Revit.Issues.Management.Eventing.ReloadIssues
{
    public class ReloadIssuesRequest : BaseRequest
    {
        public ReloadIssuesRequest() : base(true)
        {
        }
    }
}
