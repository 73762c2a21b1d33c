using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB.Infrastructure
{
    /// <summary>
    /// Started with the host: keeps the application so the alignment code can write to the journal.
    /// </summary>
    public class AlignmentsDBApplication : IExternalDBApplication
    {
        private static ControlledApplication s_application;

        public ExternalDBApplicationResult OnStartup(ControlledApplication application)
        {
            s_application = application;
            JournalComment("CivilAlignments plugin: started");
            return ExternalDBApplicationResult.Succeeded;
        }

        public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
        {
            s_application = null;
            return ExternalDBApplicationResult.Succeeded;
        }

        internal static void JournalComment(string comment)
        {
            s_application?.WriteJournalComment(comment, true);
        }
    }
}
