/*
 * Settable file name, folder name and cancel flag for a download that is starting.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class DownloadStartingEventArgs : EventArgs
{
	public string FileName { get; set; }

	public string FolderName { get; set; }

	public bool Cancel { get; set; }
}
