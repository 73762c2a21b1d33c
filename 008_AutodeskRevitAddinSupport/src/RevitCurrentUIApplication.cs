using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Current UI application provider implementation
/// </summary>
public class RevitCurrentUIApplication : IRevitCurrentUIApplication
{
    /// <summary>
    /// Constructs it using the passed in UIApplication
    /// </summary>
    /// <param name="app">The handle</param>
    public RevitCurrentUIApplication(IUIApplication app)
    {
        Check.IsNotNull(app, nameof(app));
        // The argument must not be null, so Application is never null.
        this.Application = app;
    }

    /// <inheritdoc />
    public IUIApplication Application { get; }
}
