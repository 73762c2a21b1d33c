using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.ApplicationServices;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// The current controlled application provider
/// </summary>
public class RevitCurrentControlledApplicationProvider : IRevitCurrentControlledApplicationProvider
{
    /// <summary>
    /// The current controlled application provider
    /// </summary>
    /// <param name="provider">THe service provider</param>
    public RevitCurrentControlledApplicationProvider(IServiceProvider provider)
    {
        Check.IsNotNull(provider, nameof(provider));

        // GetService is used here, so Current stays null when no controlled application has been
        // registered.
        IRevitCurrentUIControlledApplication? uiProvider = provider.GetService<IRevitCurrentUIControlledApplication>();
        if (uiProvider is not null)
        {
            this.Current = uiProvider.ControlledApplication.ControlledApplication;
        }
    }

    /// <inheritdoc />
    public IControlledApplication Current { get; }
}
