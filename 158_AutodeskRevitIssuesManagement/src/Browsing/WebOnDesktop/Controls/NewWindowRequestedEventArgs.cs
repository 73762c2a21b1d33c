/*
 * Holds the requested URI, which is fixed at construction, and a flag that handlers set to claim
 * the request.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class NewWindowRequestedEventArgs : EventArgs
{
	public string Uri { get; }

	public bool Handled { get; set; }

	internal NewWindowRequestedEventArgs(string uri)
	{
		Uri = uri;
	}
}
