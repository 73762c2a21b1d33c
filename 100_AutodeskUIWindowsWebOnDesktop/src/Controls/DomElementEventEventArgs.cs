/*
 * Carries an automation action's type, element XPath and data as a routed event tied to
 * WebBrowserControl.DomElementEventEvent, so it bubbles through the WPF element tree.
 */
using System.Windows;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

public class DomElementEventEventArgs : RoutedEventArgs
{
    public DomElementEventEventArgs(string type, string elementXPath, string data) : base(WebBrowserControl.DomElementEventEvent)
    {
        Type = type;
        ElementXPath = elementXPath;
        Data = data;
    }
    
    public string Type { get; private set; }
    public string ElementXPath { get; private set; }
    public string Data { get; private set; }
}
