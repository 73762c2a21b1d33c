using System.IO;
using Autodesk.Extensions;
using Autodesk.Serilog.Extensions;
using Newtonsoft.Json;
using Serilog.Events;
using Serilog.Formatting;

namespace Autodesk.Revit.Issues.Management.Forge
{
    /// <summary>
    /// Logging formatter that uses the concise <see cref="IConciseLogFormatter"/>
    /// </summary>
    /// <seealso cref="ITextFormatter" />
    public class LogTextFormatter : ITextFormatter
    {
        private readonly IConciseLogFormatter _formatter;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogTextFormatter"/> class.
        /// </summary>
        /// <param name="factory">The concise log formatter factory.</param>
        /// <exception cref="System.ArgumentNullException">
        /// factory
        /// </exception>
        public LogTextFormatter(IConciseLogFormatterFactory factory)
        {
            Check.IsNotNull(factory, nameof(factory));

            // The formatter is created once and reused for every event, so the factory is called
            // only during construction.
            _formatter = factory.Create();
        }

        /// <inheritdoc />
        public void Format(LogEvent logEvent, TextWriter output)
        {
            Check.IsNotNull(logEvent, nameof(logEvent));
            Check.IsNotNull(output, nameof(output));

            // Formatting.None writes each event as a single unindented line. Any separator between
            // events has to come from the caller.
            output.Write(_formatter.GetEventAsString(logEvent, Formatting.None));
        }
    }
}
