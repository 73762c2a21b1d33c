namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// A javascript callback object that is used for invoking a Callback method.
/// </summary>
public interface IJavaScriptCallback : IDisposable
{
    /// <summary>
    /// Gets a value indicating whether a callback method is valid (can be invoked).
    /// </summary>
    bool CanExecute { get; }

    /// <summary>
    /// Executes the javascript method asynchronously.
    /// </summary>
    /// <param name="args">The arguments to pass to Javascript method.</param>
    void ExecuteAsync(params object[] args);
}
