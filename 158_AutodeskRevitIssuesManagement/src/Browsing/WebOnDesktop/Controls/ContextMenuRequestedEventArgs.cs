/*
 * Lets a handler mark a context menu request as handled.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class ContextMenuRequestedEventArgs : EventArgs
{
	public bool Handled { get; set; }
}
