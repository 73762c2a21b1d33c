/*
 * Carries the new initialization state and an optional browser version. The state stays publicly
 * settable, while the version is fixed at construction and defaults to null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class IsBrowerInitializedChangedEventArgs : EventArgs
{
	public bool IsBrowserInitialized { get; set; }

	public string BrowserVersion { get; private set; }

	public IsBrowerInitializedChangedEventArgs(bool isBrowserInitialized, string browserVersion = null)
	{
		IsBrowserInitialized = isBrowserInitialized;
		BrowserVersion = browserVersion;
	}
}
