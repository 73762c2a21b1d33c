/*
 * Describes a popup attempt by its target URL and by whether a user gesture caused it. Handlers
 * report their decision through Result.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class PopupEventArgs : EventArgs
{
	public string TargetUrl { get; private set; }

	public bool UserGesture { get; private set; }

	public bool Result { get; set; }

	public PopupEventArgs(string targetUrl, bool userGesture)
	{
		TargetUrl = targetUrl;
		UserGesture = userGesture;
	}
}
