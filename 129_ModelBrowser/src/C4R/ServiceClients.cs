using System;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using ModelBrowser.ExternalEvents;

namespace ModelBrowser
{
    internal static class ServiceClients
    {
        /// <summary>The session's extended-API service, or null when no add-in registered it.</summary>
        internal static T GetService<T>(ControlledApplication application) where T : class
        {
            if (application == null)
                return null;
            try
            {
                return application.GetInternalExtendedApiService<T>();
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Journals a failed request under its label and throws a generic exception, so the page's
        /// failure callback runs.
        /// </summary>
        internal static void CheckRequestSuccess(string label, string what, System.Net.HttpStatusCode status)
        {
            int code = (int)status;
            if (code >= 200 && code <= 299)
                return;
            JournalUtils.JournalInitializationStatus(label, string.Format("failed to {0}: {1}", what, status));
            throw new Exception("Failed to " + what + ".");
        }
    }
}
