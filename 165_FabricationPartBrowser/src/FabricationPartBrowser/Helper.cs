/*
 * Writes debug warnings about the external event handler manager into the journal as comments,
 * with fixed prefixes before the reason.
 */
using AddInJournalClient;

namespace FabricationPartBrowser
{
    public static class Helper
    {
        public static void debugWarning(string reason, bool post = true)
        {
            // Passing post as false suppresses the write entirely.
            if (post)
            {
                var text = string.Format("[Internal Debugger] Debug warning for external event handler manager: ");
                text += reason;
                var formatted = string.Format("Fabrication MEP: {0}", text);
                JournalWriter.WriteComment(formatted);
            }
        }
    }
}
