using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support.Model;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Provides access to the main window from the IUIApplication
/// service
/// </summary>
internal class RevitMainWindowAccessor : IRevitMainWindowAccessor
{
    private readonly IUIApplication _currentApp;

    public RevitMainWindowAccessor(IUIApplication currentApp)
    {
        Check.IsNotNull(currentApp, nameof(currentApp));
        _currentApp = currentApp;
    }

    /// <inheritdoc />
    public nint MainWindowHandle => _currentApp.MainWindowHandle;
}
