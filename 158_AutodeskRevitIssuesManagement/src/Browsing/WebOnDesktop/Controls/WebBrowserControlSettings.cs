/*
 * Per-control browser options. Mouse-wheel zoom is disabled and CefSharp-compatible object hosting
 * is enabled unless they are changed.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class WebBrowserControlSettings
{
	public bool UseHwndHostCefSharp { get; set; }

	public bool EnableContextMenu { get; set; }

	public bool DisableMouseWheelZoom { get; set; } = true;

	public bool CefSharpCompatibleObjectHosting { get; set; } = true;
}
