using System.Runtime.InteropServices;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;
/// <summary>
/// Provides functionality related to the Issues dialog.
/// </summary>
[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
public sealed class IssuesPaneHostObject : RefreshablePaneHostObject, IIssuesPaneHostObject
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="IssuesPaneHostObject"/> class.
    /// </summary>
    /// <param name="callbackFactory">The callback factory.</param>
    public IssuesPaneHostObject(IWebBrowserCallbackFactory callbackFactory) : base(callbackFactory)
    {
    }

    #endregion

    /// <inheritdoc/>
    public event EventHandler? AccIssuesPaneLoadSuccessfullyCompleted;

    /// <inheritdoc/>
    public void RaiseAccIssuesPaneLoadSuccessfullyCompleted()
    {
        // Raised only when page script calls this method; nothing here detects loading by itself.
        AccIssuesPaneLoadSuccessfullyCompleted?.Invoke(this, EventArgs.Empty);
    }
}
