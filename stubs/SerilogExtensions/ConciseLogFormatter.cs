// Stand-in for the vendor's logging extensions: ConciseLogFormatter, time, level, message, exception and properties as JSON.
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog.Events;

namespace Autodesk.Serilog.Extensions
{
    public class ConciseLogFormatter : IConciseLogFormatter
    {
        public string GetEventAsString(LogEvent logEvent, Formatting formatting)
        {
            var json = new JObject
            {
                { "t", logEvent.Timestamp.ToString("o") },
                { "l", logEvent.Level.ToString() },
                { "m", logEvent.RenderMessage() }
            };
            if (logEvent.Exception != null)
                json["x"] = logEvent.Exception.ToString();
            if (logEvent.Properties.Count > 0)
                json["p"] = new JObject(logEvent.Properties.Select(p => new JProperty(p.Key, p.Value.ToString())));
            return json.ToString(formatting);
        }
    }
}
