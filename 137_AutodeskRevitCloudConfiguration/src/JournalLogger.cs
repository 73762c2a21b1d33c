/*
 * Forwards configuration client log messages to the Revit journal and remembers the last message
 * containing "Exception" as the download status that the provider reports.
 */
using Autodesk.Revit.ApplicationServices;
using System;
using System.Linq;

namespace Autodesk.Revit.CloudConfiguration
{
    internal class JournalLogger : Config.Client.ILogger
    {
        public string DownloadRevitCloudConfigStatusAndDetailInfo { get; private set; }
        private readonly ControlledApplication _revitApp;

        public JournalLogger(ControlledApplication revitApp)
        {
            this._revitApp = revitApp;
        }

        public void LogMessage(string message)
        {
            // Case-sensitive match; only such messages replace the stored status, and every
            // message is still journaled.
            if (message.Contains("Exception"))
            {
                DownloadRevitCloudConfigStatusAndDetailInfo = message;
            }
            _revitApp.WriteJournalComment(message, false);
        }
    }
}
