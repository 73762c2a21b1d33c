/*
 * Supplies the address of the view-settings page.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IViewSettingsWebBrowserOptions
    {
        string ViewSettingsUri { get; }
    }
}
