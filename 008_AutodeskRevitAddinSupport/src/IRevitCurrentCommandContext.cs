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
    public interface IRevitCurrentCommandContext
    {
        /// <summary>
        /// Holds whatever was last pushed and not yet disposed.
        /// </summary>
        IRevitCurrentCommandData Current { get; }

        /// <summary>
        /// Keep the returned handle for the command's duration; disposing it ends this push.
        /// </summary>
        IDisposable PushCurrentCommandData(
            IRevitCurrentCommandData input);
    }

    public interface IRevitCurrentCommandData
    {
        IExternalCommandData Current { get; }
    }
}
