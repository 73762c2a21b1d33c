/*
 * Reports the file name and folder name of a finished download. Both are set once at construction
 * and are read-only afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class DownloadFinishedEventArgs : EventArgs
{
	public string FileName { get; private set; }

	public string FolderName { get; private set; }

	public DownloadFinishedEventArgs(string fileName, string folderName)
	{
		FileName = fileName;
		FolderName = folderName;
	}
}
