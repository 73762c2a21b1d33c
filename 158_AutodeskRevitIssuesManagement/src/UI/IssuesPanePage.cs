/*
 * WPF page that hosts the issues web browser control as its content and uses its full type name as
 * its automation ID. It installs itself as the dockable pane's framework element. It also runs
 * callbacks on its dispatcher and returns a Task that completes once the callback has run.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Automation;
using System.Windows.Controls;
using Autodesk.Revit.APIUI.Wrappers;
using System.Threading.Tasks;
using Autodesk.Revit.Issues.Management.Browsing.WV2;

namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
///     Interaction logic for IssuesPanePage.xaml
/// </summary>
[ExcludeFromCodeCoverage]
public partial class IssuesPanePage : Page, IIssuesPanePage
{
    public IssuesPanePage(IIssuesWebBrowserControl content)
    {
        Content = content;
        SetValue(AutomationProperties.AutomationIdProperty, typeof(IssuesPanePage).FullName);
    }

    public void SetFrameworkElement(IDockablePaneProviderData data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(nameof(data));
        }

        data.FrameworkElement = this;
    }

    public Task DispatcherInvokeAsync(Action callback)
    {
        return Dispatcher.InvokeAsync(callback).Task;
    }
}
