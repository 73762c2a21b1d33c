using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Current UI controlled application factory
/// </summary>
public class RevitCurrentUIControlledApplication : IRevitCurrentUIControlledApplication
{
    /// <summary>
    /// Constructs it using an API handle wrapper
    /// </summary>
    /// <param name="app">The API handle</param>
    public RevitCurrentUIControlledApplication(IUIControlledApplication app)
    {
        Check.IsNotNull(app, nameof(app));
        // The argument must not be null, so ControlledApplication is never null.
        this.ControlledApplication = app;
    }

    /// <inheritdoc />
    public IUIControlledApplication ControlledApplication { get; }
}
