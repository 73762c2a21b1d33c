/*
 * Reports whether the frame being loaded is the main frame, and its URL. Handlers can set Cancel.
 * The internal constructor means only this assembly creates it.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class FrameLoadStartEventArgs : EventArgs
{
	public bool IsMainFrame { get; private set; }

	public string Url { get; private set; }

	public bool Cancel { get; set; }

	internal FrameLoadStartEventArgs(bool isMainFrame, string url)
	{
		IsMainFrame = isMainFrame;
		Url = url;
	}
}
