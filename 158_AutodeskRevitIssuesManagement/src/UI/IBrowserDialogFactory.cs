namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// Used to create browser dialogs (i.e. pop up windows with a web browser instance).
/// </summary>
public interface IBrowserDialogFactory
{
    /// <summary>
    /// Creates a new browser dialog with the given settings.
    /// </summary>
    IBrowserDialog Create(IBrowserDialogSettings settings);
}
