/*
 * Wraps one received message string, set once. The internal constructor limits creation to this
 * assembly.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class WebMessageReceivedEventArgs : RoutedEventArgs
{
	public string Message { get; private set; }

	internal WebMessageReceivedEventArgs(string message)
	{
		Message = message;
	}
}
