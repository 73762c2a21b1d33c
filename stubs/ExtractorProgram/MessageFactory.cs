// Stand-in for the model extractor program's libraries: MessageFactory, messages as JSON.
using System.Collections.Generic;
using System.Text.Json;

namespace Autodesk.ExtractorUtility
{
    public static class MessageFactory
    {
        public static string ToJson(object message) =>
            JsonSerializer.Serialize(new Dictionary<string, object> { ["type"] = message.GetType().Name, ["body"] = message });
    }
}
