/*
 * Holds nullable view settings and exposes the optional custom issues view name.
 */
using Autodesk.Revit.Issues.Management.Persistence;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IViewSettingsHostObjectImpl
    {
        ViewSettings? ViewSettings { get; set; }
        string? IssuesCustomViewName { get; }
    }
}
