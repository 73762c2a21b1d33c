// Stand-in for the model extractor program's libraries: IPCClient, the channel to the coordinator process; here it keeps the messages sent.
using System.Collections.Generic;

namespace Autodesk.ExtractorUtility
{
    public class IPCClient
    {
        public List<string> Sent { get; } = new List<string>();

        public void SendMessage(string message, bool flush) => Sent.Add(message);

        public void SendMessageSync(string message) => Sent.Add(message);
    }
}
