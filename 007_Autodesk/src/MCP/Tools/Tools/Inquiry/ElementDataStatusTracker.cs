/*
 * Collects the data points that inquiry tools gather into a dictionary keyed first by element id
 * string, then by data option. It supplies the outcome text and the results object for the base
 * tracker to report. recordData and findElementSlotInResults share this nested layout, so a change
 * to one must be matched in the other.
 */
using ModelContextProtocol;
using System.Collections.Generic;

namespace Autodesk.MCP.Tools.Tools.Inquiry
{
    internal class ElementDataStatusTracker : ElementStatusTracker
    {
        protected override string getOutcomeString()
        {
            return $"Retrieved {m_successCount} out of {m_requestedCount} data points for {m_results.Count} elements successfully.";
        }

        protected override object getResults()
        {
            return m_results;
        }

        private readonly Dictionary<string, Dictionary<string, object>> m_results = new();
        /// <summary>
        /// Both counters rise together on every call. Recording the same option twice for one
        /// element overwrites the stored value but counts two data points.
        /// </summary>
        internal void recordData<T>(string dataOption, T data, long elementId)
        {
            m_requestedCount++;
            var elemId = elemIdStr(elementId);
            if (!m_results.TryGetValue(elemId, out var dataDict))
            {
                dataDict = [];
                m_results[elemId] = dataDict;
            }
            dataDict[dataOption] = data;
            m_successCount++;
        }

        /// <summary>
        /// Throws instead of returning null, with separate messages for a missing element and a
        /// missing option.
        /// </summary>
        internal static object findElementSlotInResults(object resultsObj, long elementId, string dataOption)
        {
            if (resultsObj is not Dictionary<string, Dictionary<string, object>> results)
                throw new McpException("invalid resultsObj.");

            var elemId = elemIdStr(elementId);
            if (results.TryGetValue(elemId, out var dataDict))
            {
                if (dataDict.TryGetValue(dataOption, out var dataSlot))
                    return dataSlot;

                throw new McpException("Results for " + dataOption + " not found.");
            }

            throw new McpException($"Results for {elementId} not found.");
        }
    }
}
