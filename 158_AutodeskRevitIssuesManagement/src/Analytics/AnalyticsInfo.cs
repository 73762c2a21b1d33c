/*
 * Holds an account identifier and a project identifier as two settable strings.
 */
namespace Autodesk.Revit.Issues.Management.Analytics;

public class AnalyticsInfo
{
	public string AccountId { get; set; }

	public string ProjectId { get; set; }
}
