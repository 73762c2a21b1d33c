/*
 * The page sees view settings as a nullable string, unlike the typed host-side form.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IViewSettingsWebContract
    {
        string? ViewSettings { get; set; }
        string? IssuesCustomViewName { get; }
    }
}
