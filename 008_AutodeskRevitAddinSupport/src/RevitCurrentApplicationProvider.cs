using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.ApplicationServices;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// The default revit current application provider
/// </summary>
public class RevitCurrentApplicationProvider : IRevitCurrentApplicationProvider
{
    /// <summary>
    /// Constructs the provider using the current providers available
    /// </summary>
    /// <param name="provider">A service provider</param>
    public RevitCurrentApplicationProvider(IServiceProvider provider)
    {
        Check.IsNotNull(provider, nameof(provider));

        // The application is read once, when this provider is constructed, and Current stays null
        // when no UI application is available.
        IRevitCurrentUIApplicationProvider uiProvider = provider.GetRequiredService<IRevitCurrentUIApplicationProvider>();
        var app = uiProvider.Current;
        if (app is not null)
        {
            this.Current = app.Application;
        }
    }

    /// <inheritdoc />
    public IApplication Current { get; }
}
