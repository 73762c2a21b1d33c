using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Current UI application provider implementation
/// </summary>
public class RevitCurrentUIApplicationProvider : IRevitCurrentUIApplicationProvider
{
    /// <summary>
    /// Constructs it using the current UI application or, failing that, the current command data
    /// </summary>
    /// <param name="provider">The providerwe pull this from</param>
    public RevitCurrentUIApplicationProvider(IServiceProvider provider)
    {
        Check.IsNotNull(provider, nameof(provider));
        var cmdData = provider.GetService<IRevitCurrentCommandData>();
        var currentUi = provider.GetService<IRevitCurrentUIApplication>();

        // An explicit UI application takes precedence over the one reached through the command
        // data.
        if (currentUi is not null)
        {
            this.Current = currentUi.Application;
            return;
        }

        if (cmdData is not null)
        {
            // When neither source is present, Current stays null.
            this.Current = cmdData.Current.Application;
        }
    }

    /// <inheritdoc />
    public IUIApplication? Current { get; }
}
