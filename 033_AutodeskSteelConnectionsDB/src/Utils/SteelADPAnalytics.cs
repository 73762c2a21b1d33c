using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB.Utils
{
  /// <summary>
  /// Usage data of the steel connections for the analytics service: events by name with their data. The service
  /// client is not part of this build, so collected events are kept in memory.
  /// </summary>
  internal class SteelADPAnalytics
  {
    internal static SteelADPAnalytics Instance { get; } = new SteelADPAnalytics();

    internal List<(string EventName, Dictionary<string, string> Data)> Collected { get; } = new List<(string, Dictionary<string, string>)>();

    /// <summary>Collects an event; with <paramref name="sendNow"/> it would be sent at once rather than with the next batch.</summary>
    internal void CollectData(string eventName, Dictionary<string, string> data, bool sendNow)
    {
      lock (Collected)
        Collected.Add((eventName, new Dictionary<string, string>(data)));
    }
  }
}
