/*
 * Routed event data bound to the control's bubbling DomElementEvent. It carries the action type,
 * the element XPath and a data string, all fixed at construction.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class DomElementEventEventArgs : RoutedEventArgs
{
	public string Type { get; private set; }

	public string ElementXPath { get; private set; }

	public string Data { get; private set; }

	public DomElementEventEventArgs(string type, string elementXPath, string data)
		: base(WebBrowserControl.DomElementEventEvent)
	{
		Type = type;
		ElementXPath = elementXPath;
		Data = data;
	}
}
