/*
 * ILogger that writes every log entry to the Revit journal through the ControlledApplication it
 * was built with.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    /// <summary>
    /// Simply logs output to journal
    /// </summary>
    public class ClientPipelineJournalLogger : ILogger
    {
        private readonly ControlledApplication _controlledApplication;

        public ClientPipelineJournalLogger(ControlledApplication controlledApplication)
        {
            _controlledApplication = controlledApplication;
        }

        /// <inheritdoc />
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            string message;
            // With a formatter, the caller's own text is used. Without one, the state is
            // serialized to JSON, and only the exception's Message, not its stack trace, is
            // appended on a new line.
            if (formatter != null)
            {
                message = formatter(state, exception);
            }
            else
            {
                message = JsonConvert.SerializeObject(state);
                if (exception != null)
                {
                    message = $"{message}\n{exception.Message}\n";
                }
            }
            _controlledApplication.WriteJournalComment(message, true);
        }

        /// <inheritdoc />
        public bool IsEnabled(LogLevel logLevel)
        {
            // All levels are enabled, so neither logLevel nor eventId ever filters what reaches
            // the journal.
            return true;
        }

        /// <inheritdoc />
        public IDisposable BeginScope<TState>(TState state)
        {
            // Scopes are not supported, and a using block over the returned null simply skips
            // disposal.
            return null;
        }
    }
}
