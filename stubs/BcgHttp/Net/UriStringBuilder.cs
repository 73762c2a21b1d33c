// Stand-in for the older server clients' HTTP base library: UriStringBuilder, a URI whose query is read as name/values pairs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Bcg.Net.Http
{
    public class UriStringBuilder
    {
        private readonly UriBuilder m_builder;

        public UriStringBuilder(string uri) => m_builder = new UriBuilder(uri);

        /// <summary>The query's values by name ("a=1&amp;a=2" gives a: {1, 2}), unescaped.</summary>
        public IDictionary<string, HashSet<string>> QueryComponents =>
            m_builder.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split('=', 2))
                .GroupBy(pair => Uri.UnescapeDataString(pair[0]), pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : string.Empty)
                .ToDictionary(group => group.Key, group => new HashSet<string>(group));

        public string Query
        {
            get => m_builder.Query;
            set => m_builder.Query = value;
        }

        public Uri ToUri() => m_builder.Uri;
    }
}
