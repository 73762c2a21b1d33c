/*
 * Exposed to COM so that page script can report element actions. Each report is marshalled onto
 * the control's dispatcher, where it is raised as the bubbling DOM element routed event, but only
 * while EnableDomElementEvents is true. Invoke blocks the calling thread until that check has run.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
public class AutomationHost
{
	private WebBrowserControl m_control;

	public AutomationHost(WebBrowserControl control)
	{
		m_control = control;
	}

	public void reportElementAction(string action, string elementXPath, string data)
	{
		m_control.Dispatcher.Invoke(delegate
		{
			if (m_control.EnableDomElementEvents)
			{
				m_control.RaiseEvent(new DomElementEventEventArgs(action, elementXPath, data));
			}
		});
	}
}
