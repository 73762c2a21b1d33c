using System.Collections.Generic;
using AnalyticalAutomation.Utilities;

namespace AnalyticalAutomation
{
    /// <summary>The node library's shortcuts to the host's progress window and its bookkeeping of adjusted ends.</summary>
    internal static class Extensions
    {
        public static void UpdateStatusWindowMessage(string message)
        {
            RevitExtensionsTeltaLia.Extensions.UpdateStatusWindowMessage(message);
        }

        public static bool IsOperationAborted()
        {
            return RevitExtensionsTeltaLia.Extensions.IsOperationAborted();
        }

        public static bool AlmostEquals(this double value, double other, double tolerance)
        {
            return DynamoCoreExtensionsTeltaLia.CoreExtensions.AlmostEquals(value, other, tolerance);
        }

        /// <summary>True when the element's end (0 start, 1 end, -1 middle) is recorded.</summary>
        public static bool Contains(this Dictionary<long, List<int>> visited, long id, int end)
        {
            return visited.TryGetValue(id, out var ends) && ends.Contains(end);
        }

        /// <summary>Records the element's end.</summary>
        public static void Add(this Dictionary<long, List<int>> visited, long id, int end)
        {
            if (!visited.TryGetValue(id, out var ends))
                visited[id] = ends = new List<int>();
            if (!ends.Contains(end))
                ends.Add(end);
        }

        /// <summary>Every unordered pair of the data, each once, in list order.</summary>
        public static List<TrimExtendDataPair> AsPairs(this List<TrimExtendData> data)
        {
            var pairs = new List<TrimExtendDataPair>();
            for (int i = 0; i < data.Count; i++)
                for (int j = i + 1; j < data.Count; j++)
                    pairs.Add(new TrimExtendDataPair(data[i], data[j]));
            return pairs;
        }
    }
}
