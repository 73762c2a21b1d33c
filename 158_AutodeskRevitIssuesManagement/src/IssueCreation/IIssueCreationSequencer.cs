using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// Handles all steps required to succesfully create an issue from user input in a pushpin.
///
/// The constructed issue is kept in a context and each step adds or modifies the context.
/// </summary>
public interface IIssueCreationSequencer
{
    /// <summary>
    /// Runs every creation step in order for the given attributes.
    /// </summary>
    Task CreateIssueFromUserInput(AccNewIssueAttributes newIssueAttributes, CancellationToken ct);
}
