/*
 * Writes collaboration status lines to the journal as a fixed prefix, the caller name and the
 * message, joined by colons. Exception details are added only when the VerboseExceptionJournaling
 * debug mode is set.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudWorksharing.Shared;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    /// <summary>
    /// Concrete implementation of <see cref="ICloudWorksharingJournalLogger"/>.
    /// </summary>
    public class CloudWorksharingJournalLogger : ICloudWorksharingJournalLogger
    {
        private readonly ControlledApplication _application;

        public CloudWorksharingJournalLogger(ControlledApplication application)
        {
            _application = application;
        }

        /// <inheritdoc />
        public void JournalCollaborationStatus(string callersName, string message)
        {
            _application.WriteJournalComment($"Skscraper: {callersName}: {message}", true);
        }

        /// <inheritdoc />
        public void JournalCollaborationException(string callersName, string message, Exception e)
        {
            var exceptionMessage = GetExceptionMessage(e);
            // The exception text is appended straight after the message with no separator. For
            // example, caller "Sync" with message "Failed" and verbose mode off gives "Skscraper:
            // Sync: Failed".
            JournalCollaborationStatus(callersName, $"{message}{exceptionMessage}");
        }

        private string GetExceptionMessage(Exception e)
        {
            // The debug mode is checked on every call. When it is set, e.ToString() adds the type,
            // message and stack trace; otherwise only the caller's message is journaled.
            var isVerbose = Application.IsDebugModeSet("VerboseExceptionJournaling");
            return isVerbose ? e.ToString() : "";
        }
    }
}
