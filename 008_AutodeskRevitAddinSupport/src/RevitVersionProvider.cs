using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// A provider for looking at the Revit version of the assembly
/// built with this provider
/// </summary>
public class RevitVersionProvider : IRevitVersionProvider
{
    /// <summary>
    /// The revit year/version string of the Revit version this instance is embedded into.
    /// Dynamically updated when Revit is updated.
    /// </summary>
    public RevitVersionProvider(IUIControlledApplication app)
    {
        Check.IsNotNull(app, nameof(app));
        // The version is read once, when this provider is constructed.
        this.RevitYear = app.ControlledApplication.VersionNumber;
    }

    /// <summary>
    /// The revit year/version string of the Revit version this instance is embedded into.
    /// </summary>
    public string RevitYear { get; }
}
