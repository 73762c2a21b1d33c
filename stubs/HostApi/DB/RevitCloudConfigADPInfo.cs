// Stand-in for the CAD host's data-model API: RevitCloudConfigADPInfo, the analytics record of the cloud configuration download.
using System.Collections.Generic;

namespace Autodesk.Revit
{
    public static class RevitCloudConfigADPInfo
    {
        /// <summary>The records sent, each with the configuration's address.</summary>
        public static IList<(string Info, string Uri)> Sent { get; } = new List<(string, string)>();

        public static void OutputAdp(string info, string uri)
        {
            lock (Sent)
                Sent.Add((info, uri));
        }
    }
}
