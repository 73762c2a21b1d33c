namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// Contains methods for launching and closing popup browser windows.
/// </summary>
public interface IBrowserDialogLookup
{
    /// <summary>
    /// Closes the dialog for the given host object, if found.
    /// </summary>
    /// <param name="hostObject">The host object to find the dialog for.</param>
    void Close(object hostObject);

    /// <summary>
    /// Launches the given dialog settings (in a new browser popup window).
    /// </summary>
    void Launch(IBrowserDialogSettings dialogSettings);
}
