using System.Collections.Generic;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Sends analytics attributes keyed to a screen id.
    /// </summary>
    public interface IADPDataCollector
    {
        /// <summary>
        /// Collect data
        /// </summary>
        /// <param name="waypoint">id of the current screen</param>
        /// <param name="attributes">data to collect</param>
        void CollectADPData(string waypoint, Dictionary<string, string> attributes);
    }
}
