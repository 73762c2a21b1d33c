namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// Configures the Revit user interface
/// </summary>
public interface IRevitUiConfigurator
{
    /// <summary>
    /// Sets up the add-in's Revit user interface.
    /// </summary>
    void Configure();
}
