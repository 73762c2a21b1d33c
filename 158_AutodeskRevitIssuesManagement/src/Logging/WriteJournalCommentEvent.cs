/*
 * Queue event that writes a message, such as a batch formatted by JournalLogger, as a comment in
 * the current Revit application's journal.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using System.Threading;

namespace Autodesk.Revit.Issues.Management.Logging
{
    public class WriteJournalCommentEvent : IRevitEventWithArg<string>
    {
        private readonly IRevitCurrentApplicationProvider _applicationProvider;

        public WriteJournalCommentEvent(IRevitCurrentApplicationProvider applicationProvider)
        {
            Check.IsNotNull(applicationProvider);

            _applicationProvider = applicationProvider;
        }

        public void Execute(string message, CancellationToken ct)
        {
            Check.IsNotNull(message);

            // If no current application is available, the message is dropped silently.
            _applicationProvider.Current?.WriteJournalComment(message, true);
        }
    }
}
