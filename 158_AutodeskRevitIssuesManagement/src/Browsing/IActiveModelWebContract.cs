/*
 * Exposes the active model, analytics info and issue filters as strings, and returns model lists
 * asynchronously as strings.
 */
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Browsing;

public interface IActiveModelWebContract
{
	string ActiveModel { get; }

	string AnalyticsInfo { get; }

	string IssuesFilters { get; set; }

	Task<string> GetCurrentModels();

	Task<string> GetSelectedModels();

	Task<string> GetAssociatedModels();
}
