/*
 * Builds a query string and combines a given URI with a query string.
 */
namespace Autodesk.Revit.Issues.Management.Browsing;

public interface ICommonWebBrowserOptions
{
	string GetQueryString();

	string CombineUriWithQueryString(string uri, string queryString);
}
