/*
 * Carries a request URL. Handlers may supply a resource path, allow CORS and mark the request
 * handled, and all of these properties stay settable after construction.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class ResourceHandlerRequestedEventArgs : EventArgs
{
	public bool Handled { get; set; }

	public string ResourcePath { get; set; }

	public string RequestUrl { get; set; }

	public bool AllowCors { get; set; }

	public ResourceHandlerRequestedEventArgs(string requestUrl)
	{
		RequestUrl = requestUrl;
	}
}
