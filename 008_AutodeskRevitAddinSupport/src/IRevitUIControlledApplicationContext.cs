using System;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support
{
    /// <summary>
    /// Hold onto a reference to the current UIapplicationData instance
    /// for later usage the rest of the code base without having to pipe it along
    ///
    /// Code expected to use this is _after_ the Revit adapter exists, but where the main
    /// lifetime has been separated going down the line.
    /// </summary>
    public interface IRevitUIControlledApplicationContext
    {
        /// <summary>
        /// Nullable: callers must handle having no current controlled application.
        /// </summary>
        IRevitCurrentUIControlledApplication? Current { get; }

        /// <summary>
        /// Disposing the returned handle ends this push, so hold it for as long as the value is
        /// needed.
        /// </summary>
        IDisposable PushCurrentApplication(
            IRevitCurrentUIControlledApplication input);
    }
}
