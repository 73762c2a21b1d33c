using Autodesk.Revit.Issues.Management.Forge;

namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// Creates BIM 360 (Autodesk Docs) view settings dialog settings objects.
/// </summary>
public interface IViewSettingsDialogSettingsFactory
{
    /// <summary>
    /// Creates and initializes a new <see cref="IBrowserDialogSettings"/> instance based on the
    /// current application configuration.
    /// </summary>
    /// <returns><see cref="IBrowserDialogSettings"/> for view settings in a browser dialog.</returns>
    IBrowserDialogSettings Create();
}
