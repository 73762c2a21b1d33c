namespace Autodesk.Revit.Issues.Management.Commands
{
    /// <summary>
    /// A binding of one of the host's commands to the add-in.
    /// </summary>
    public interface IIssuesCmdBinding
    {
    }
}
