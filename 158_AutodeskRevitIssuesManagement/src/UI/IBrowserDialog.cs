namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// Shows a modal dialog in a browser.
/// </summary>
public interface IBrowserDialog
{
    /// <summary>
    /// Close the window. This method can be called from any thread.
    /// </summary>
    void Close();

    /// <summary>
    /// Show the dialog modally.
    /// </summary>
    /// <returns>The dialog result.</returns>
    bool? ShowDialog();
}
