using Autodesk.Revit.DB;
 
 
 
namespace Autodesk.MCP.Tools;
 
using System.Collections.Generic;
using System.Linq;
abstract class StatusTracker 
	{
		public void recordError(string message, string key)
	{
		// An error still counts toward m_requestedCount; only m_successCount separates successes.
		++m_requestedCount;
		getErrors().Add(key + ": " + message);
	}

	public void addResults(Dictionary<string, object> response, int maxErrorsToShow = 5)
		{
		// outcome ("success" if all successful, "partialSuccess" if some were successful) or "failure" if none were
		response["outcome"] = getOutcomeString();

		// results
		response["results"] = getResults();

		// failures
		if (getErrors().Count > 0)
		{
			// Up to maxErrorsToShow errors go under "failures". Beyond that only the first ones
			// are kept, under a key naming the cap, e.g. "failures (first 5)" when there are 7
			// errors.
			if (getErrors().Count <= maxErrorsToShow) {
				response["failures"] = getErrors();
			}
			else {
				string key = $"failures (first {maxErrorsToShow})";
				response[key] = getErrors().Take(maxErrorsToShow);
			}
		}
	}

	public static string getViewInstructions()
	{
		// This text names other tools, view names and categories, so it must change whenever those
		// are renamed.
		return "To find printable views, run 'query_model' tool for 'AllViews' and category set to 'OST_Views', "
				+ "then run 'get_element_data' on the view ids and non-empty 'Family' parameter. "
				+ "To find schedules, run 'query_model' tool for 'AllViews' and category set to 'OST_Schedules'";
	}

	/// Child classes should keep field names same as aor/mcp411 and use below accessor methods to get/set them

	List<string> getErrors()
		{
		return m_errors;
		}

		readonly List<string> m_errors = new List<string>();
		protected int m_requestedCount = 0;
		protected int m_successCount = 0;

	/// Child classes should implement below methods

	protected abstract string getOutcomeString();
	protected abstract object getResults();
}
	abstract class ElementStatusTracker : StatusTracker {
		public void recordError(string message, long elementId)
		{
			// This produces keys like "ElementId 42", so the stored error reads "ElementId 42:
			// message".
			recordError(message, elemIdStr(elementId));
		}
protected static string elemIdStr(long elementId)
		{
			return $"ElementId {elementId}";
		}
}
