/*
 * Connects Revit's document events to an AECDMTransmitter for as long as the application runs.
 * OnStartup stores the ControlledApplication, builds the transmitter and subscribes four handlers.
 * OnShutdown unsubscribes the same four and clears both references. Each handler passes the event
 * on to the transmitter, and three of them skip events whose document is null. The handlers read
 * _transmitter through the null-conditional operator, so an event raised after shutdown has
 * cleared it does nothing.
 */
namespace Autodesk.Revit.AECDMTransmitter
{
    using Autodesk.Revit.ApplicationServices;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Events;

    /// <summary>
    /// Sets up the handling of Document lifecycle events to facilitate the transmission of AECDM data.
    /// </summary>
    public class AECDMTransmitterApplication : IExternalDBApplication
    {
        /// <summary>
        /// Set in OnStartup and cleared in OnShutdown. If it is null, OnShutdown skips
        /// unsubscribing, because nothing was ever subscribed.
        /// </summary>
        private ControlledApplication _revitApp = null;

        private AECDMTransmitter _transmitter = null;

        /// <summary>
        /// Unregister the handlers and perform the agreed cleanup
        /// </summary>
        public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
        {
            if (_revitApp != null)
            {
                //Needed for saving
                _revitApp.DocumentSynchronizingWithCentral -= OnDocumentSynchronizingWithCentral;
                _revitApp.DocumentSynchronizedWithCentral -= OnDocumentSynchronizedWithCentral;
                _revitApp.DocumentReadyToSaveToCentral -= OnDocumentReadyToSaveToCentral;
                _revitApp.DocumentOpened -= OnDocumentOpened;
            }

            // Cleared only after the handlers are removed, so the null-conditional calls in the
            // handlers are left as the only guard.
            _transmitter = null;
            _revitApp = null;
            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// Register the event handlers etc.
        /// </summary>
        public ExternalDBApplicationResult OnStartup(ControlledApplication application)
        {
            // Must be stored before subscribing, because OnDocumentSynchronizingWithCentral passes
            // _revitApp on to the transmitter.
            _revitApp = application;
            _transmitter = new AECDMTransmitter(application);


            // Register for events
            _revitApp.DocumentSynchronizingWithCentral += OnDocumentSynchronizingWithCentral;
            _revitApp.DocumentSynchronizedWithCentral += OnDocumentSynchronizedWithCentral;
            _revitApp.DocumentReadyToSaveToCentral += OnDocumentReadyToSaveToCentral;
            _revitApp.DocumentOpened += OnDocumentOpened;

            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// This is the only handler that also hands the stored application to the transmitter.
        /// </summary>
        private void OnDocumentSynchronizingWithCentral(object sender, DocumentSynchronizingWithCentralEventArgs e)
        {
            if (e.Document != null)
            {
                _transmitter?.HandleDocumentSynchronizingWithCentral(_revitApp, e.Document);
            }
        }

        private void OnDocumentSynchronizedWithCentral(object sender, DocumentSynchronizedWithCentralEventArgs e)
        {
            if (e.Document != null)
            {
                _transmitter?.HandleDocumentSynchronizedWithCentral(e.Document);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one forwards the whole event arguments and performs no
        /// document null check.
        /// </summary>
        private void OnDocumentReadyToSaveToCentral(object sender, DocumentReadyToSaveToCentralEventArgs arg)
        {
            _transmitter?.HandleDocumentReadyToSaveToCentral(arg);
           
        }

        private void OnDocumentOpened(object sender, DocumentOpenedEventArgs e)
        {
            if (e.Document != null)
            {
                _transmitter?.HandleDocumentOpened(e);
            }
        }
    }
}
