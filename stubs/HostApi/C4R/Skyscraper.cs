// Stand-in for the host's cloud collaboration analytics (Skyscraper): facets are collected per request; a logged request is kept in Requests.
using System.Collections.Generic;

namespace Autodesk.Revit.C4R
{
    public static class Skyscraper
    {
        private static readonly Dictionary<string, string> s_facets = new Dictionary<string, string>();

        /// <summary>The requests logged so far, each the facets it carried.</summary>
        public static List<Dictionary<string, string>> Requests { get; } = new List<Dictionary<string, string>>();

        public static void AddAnalyticsData(string facet, string value)
        {
            lock (s_facets) s_facets[facet] = value;
        }

        public static void LogAnalyticsRequest()
        {
            lock (s_facets) Requests.Add(new Dictionary<string, string>(s_facets));
        }
    }
}
