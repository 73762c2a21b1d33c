/*
 * Deserializes a JSON string into new-issue attributes through the ParseJson extension; malformed
 * input is handled however that extension handles it.
 */
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <inheritdoc />
public class NewIssueAttributesConverter : INewIssueAttributesConverter
{
    /// <inheritdoc />
    public AccNewIssueAttributes NewIssueAttributesFromJson(string newIssueAttributesJson)
    {
        return newIssueAttributesJson.ParseJson<AccNewIssueAttributes>();
    }
}
