// Stand-in for the CAD host's data-model API: AnalyticsScope, attributes added to the analytics events sent while it is open.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class AnalyticsScope : IDisposable
    {
        [ThreadStatic] private static List<AnalyticsScope> t_open;

        public AnalyticsScope(IDictionary<string, string> attributes)
        {
            Attributes = new Dictionary<string, string>(attributes);
            (t_open ??= new List<AnalyticsScope>()).Add(this);
        }

        public IReadOnlyDictionary<string, string> Attributes { get; }

        /// <summary>The scopes open on this thread, outermost first.</summary>
        public static IReadOnlyList<AnalyticsScope> Open => t_open ?? new List<AnalyticsScope>();

        public void Dispose() => t_open?.Remove(this);
    }
}
