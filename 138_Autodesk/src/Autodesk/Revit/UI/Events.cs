using System;

using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.UI {
    /// <summary>
    /// Provides access to the possible return values of an external event request.
    /// </summary>
    /// <remarks>
    /// If Accepted is returned then the external event request was accepted and will be processed as soon as possible.
    /// If Pending is returned then the external event request was not processed before another one was raised.
    /// If Denied is returned then the external event request was denied because there is an external event pending already.
    /// If TimedOut is returned then the external event request timed out waiting for a sign that Revit is idle.
    /// </remarks>
    public enum ExternalEventRequest {
        /// <summary>
        /// Members are implicit 0 to 3; only Accepted means the request will be processed.
        /// </summary>
        Accepted,
        Pending,
        Denied,
        TimedOut
    }

    /// <summary>
    /// An interface to be defined by the external host application to handle Revit API external event requests.
    /// </summary>
    /// <remarks>This pattern allows client applications to interact with the Revit API successfully
    /// as it is not possible to call Revit API methods from other threads.
    /// This interface is supported in dockable dialog panel implementations.
    /// </remarks>
    public interface IExternalEventHandler {
        /// <summary>
        /// This string identifies the external event handler. It is not localizable.
        /// </summary>
        /// <returns>Returns a string that identifies this instance of the external event handler.</returns>
        String GetName();

        /// <summary>
        /// This method implements the code which you would wish to create external events on.
        /// </summary>
        /// <param name="app">A handle to the current Revit UI application.</param>
        void Execute(UIApplication app);
    }
}
