/*
 * Serilog batched sink that writes log events into the Revit journal. EmitBatchAsync formats a
 * whole batch into one string and posts it once to the scoped Revit event queue as a
 * WriteJournalCommentEvent.
 */
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using Autodesk.Extensions;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;
using Autodesk.Revit.Addin.Support;
using System.Threading;

namespace Autodesk.Revit.Issues.Management.Logging
{
    public class JournalLogger : IBatchedLogEventSink
    {
        private readonly IScopedRevitEventQueue _eventQueue;
        private readonly ITextFormatter _formatter;

        public JournalLogger(IScopedRevitEventQueue eventQueue, ITextFormatter formatter)
        {
            Check.IsNotNull(eventQueue);
            Check.IsNotNull(formatter);

            _eventQueue = eventQueue;
            _formatter = formatter;
        }

        public Task EmitBatchAsync(IReadOnlyCollection<LogEvent> batch)
        {
            Check.IsNotNull(batch);

            using StringWriter msgStringWriter = new StringWriter();
            bool anyMessages = false;
            foreach (LogEvent logEvent in batch)
            {
                // The line break is written before every event except the first. Two events
                // therefore give "RIA: <first>", a line break, then "RIA: <second>", with no
                // leading break.
                if (anyMessages)
                    msgStringWriter.WriteLine();

                msgStringWriter.Write("RIA: ");
                _formatter.Format(logEvent, msgStringWriter);
                anyMessages = true;
            }

            // An empty batch posts nothing. The method returns a completed task either way and
            // does not wait on the posted event.
            if (anyMessages)
            {
                _eventQueue.Post<WriteJournalCommentEvent, string>(msgStringWriter.ToString(), CancellationToken.None);
            }

            return Task.CompletedTask;
        }

        public Task OnEmptyBatchAsync() => Task.CompletedTask;
    }
}
