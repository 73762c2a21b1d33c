using System.Runtime.InteropServices;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// Exposed to COM with an auto-dual interface so page script can call its public members by name.
/// </summary>
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDual)]
public class AutomationHost
{
    WebBrowserControl m_control;

    public AutomationHost(WebBrowserControl control)
    {
        m_control = control;
    }

    /// <summary>
    /// Called internally, for internal scripting only
    /// </summary>
    /// <param name="action">Internal automation action</param>
    /// <param name="elementXPath">Element XPath</param>
    /// <param name="data">Additional element-specific data</param>
    public void reportElementAction(string action, string elementXPath, string data)
    {
        // Script calls may arrive off the UI thread; Invoke blocks the caller until the routed
        // event has been raised on the dispatcher.
        m_control.Dispatcher.Invoke(() =>
        {
            // Checked inside the dispatcher call so the flag's value at raise time is what counts.
            if (m_control.EnableDomElementEvents == true)
            {
                var args = new DomElementEventEventArgs(action, elementXPath, data);
                m_control.RaiseEvent(args);
            }
        });
    }
}
