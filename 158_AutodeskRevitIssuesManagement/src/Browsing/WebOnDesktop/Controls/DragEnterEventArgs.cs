/*
 * Describes a drag entering the control: whether it is a file, the list of file names, and a
 * cancel flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class DragEnterEventArgs : EventArgs
{
	public bool Cancel { get; set; }

	public bool IsFile { get; set; }

	public IList<string> FileNames { get; set; }
}
