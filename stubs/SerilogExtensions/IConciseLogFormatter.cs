// Stand-in for the vendor's logging extensions: IConciseLogFormatter, a log event as one short JSON text.
using Newtonsoft.Json;
using Serilog.Events;

namespace Autodesk.Serilog.Extensions
{
    public interface IConciseLogFormatter
    {
        string GetEventAsString(LogEvent logEvent, Formatting formatting);
    }
}
