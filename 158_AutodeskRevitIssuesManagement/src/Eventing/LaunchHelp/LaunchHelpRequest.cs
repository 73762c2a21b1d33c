/*
 * Keeps a help id, falling back to an empty string when given null, empty or whitespace.
 */
namespace Autodesk.Revit.Issues.Management.Eventing.LaunchHelp;

public class LaunchHelpRequest : BaseRequest
{
    public string HelpId { get; } = string.Empty;

    public LaunchHelpRequest(string helpId) : base(true)
    {
        if (!string.IsNullOrWhiteSpace(helpId))
        {
            HelpId = helpId;
        }
    }
}
