using System;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Abstraction of Autodesk.Revit.ApplicationServices.Application
    /// </summary>
    public interface IApplication : IDisposable
    {
        /// <summary>
        /// Startup and shutdown receive the UI controlled application and report a Result.
        /// </summary>
        Result OnStartup(IUIControlledApplication application);

        Result OnShutdown(IUIControlledApplication uiControlledApplication);

        /// <summary>
        /// Internal use only
        /// </summary>
        TService GetInternalExtendedApiService<TService>();

        /// <summary>
        /// The host's language setting.
        /// </summary>
        ILanguageType Language { get; }

    }
}
