/*
 * Carries the exception that stopped browser setup and, optionally, a browser version string. Both
 * are fixed at construction.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class BrowserInitializationFailedArgs : EventArgs
{
	public Exception InitializationException { get; private set; }

	public string BrowserVersion { get; private set; }

	/// <summary>
	/// The version defaults to null when the caller does not supply one.
	/// </summary>
	public BrowserInitializationFailedArgs(Exception initializationException, string browserVersion = null)
	{
		InitializationException = initializationException;
		BrowserVersion = browserVersion;
	}
}
