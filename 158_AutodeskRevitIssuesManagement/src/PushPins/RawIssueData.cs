/*
 * Pairs an issue's viewable description with the URN of its model.
 */
namespace Autodesk.Revit.Issues.Management.PushPins;

public class RawIssueData
{
    public ViewableData ViewableData { get; set; }
    public string ModelUrn { get; set; }
}
