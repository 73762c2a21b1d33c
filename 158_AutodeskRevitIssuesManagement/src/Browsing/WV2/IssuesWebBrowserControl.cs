using Autodesk.Revit.Issues.Management.Browsing.WV2;
using Microsoft.Extensions.Logging;
using System.Windows.Controls;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;


/// <summary>
/// Provides specialized Issues web browser functionality based on WebView2.
/// </summary>
public sealed class IssuesWebBrowserControl : WebBrowserControl, IIssuesWebBrowserControl
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="IssuesWebBrowserControl"/> class.
    /// </summary>
    /// <param name="templateProvider">Item that can provide default web content templates.</param>
    /// <param name="logger">The logger.</param>
    public IssuesWebBrowserControl(ITemplateProvider templateProvider, ILogger<IssuesWebBrowserControl> logger) : base(templateProvider, logger, null)
    {

    }
    #endregion



}
