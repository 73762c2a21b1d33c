/*
 * Read-only result of a frame load: the main-frame flag, the HTTP status code and a success flag.
 * It can only be created inside this assembly, because its constructor is internal.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class FrameLoadedEventArgs : EventArgs
{
	public bool IsMainFrame { get; private set; }

	public int HttpStatusCode { get; private set; }

	public bool Success { get; private set; }

	internal FrameLoadedEventArgs(bool isMainFrame, int httpStatusCode, bool success)
	{
		IsMainFrame = isMainFrame;
		HttpStatusCode = httpStatusCode;
		Success = success;
	}
}
