/*
 * Parses new-issue attributes from JSON; both the input and the result may be null.
 */
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

public interface INewIssueAttributesConverter
{
    AccNewIssueAttributes? NewIssueAttributesFromJson(string? newIssueAttributesJson);
}
