using Autodesk.ADPDesktopSDK.Facets;
using FabricationPartBrowser.Utility;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FabricationPartBrowser.Analytics
{
    /// <summary>
    /// Member names become attribute names, so renaming one changes the metric name that is sent.
    /// </summary>
    internal enum FabricationPartBrowserMetrics
    {
        ReloadFiles,
        ReloadConfigTimeS,
        IsCloudConfig,
    }

    /// <summary>
    /// This class sends ADP analytics data. It provides an Instance property to be used anwhere in the app.
    /// </summary>
    internal class FabricationPartBrowserAdpAnalytics
    {
        #region Singleton initialization
        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so only one instance is ever built.
        /// </summary>
        private static Lazy<FabricationPartBrowserAdpAnalytics> _instance = new Lazy<FabricationPartBrowserAdpAnalytics>(() => new FabricationPartBrowserAdpAnalytics());

        /// <summary>
        /// Provides FabricationPartBrowserAdpAnalytics singleton to be used anywhere in the app to send ADP analytics.
        /// </summary>
        public static FabricationPartBrowserAdpAnalytics Instance => _instance.Value;

        private FabricationPartBrowserAdpAnalytics()
        {
        }
        #endregion

        /// <summary>
        /// Stays null until SetApplication is called; until then Record sends nothing.
        /// </summary>
        private Autodesk.Revit.ApplicationServices.ControlledApplication _application = null;

        private const string _componentName = "Rvt.FabricationPartBrowserWaypoint";

        /// <summary>
        /// Stores the controlled application that is used to send the analytics data.
        /// </summary>
        /// <param name="application"></param>
        public void SetApplication(UIControlledApplication application)
        {
            _application = application.ControlledApplication;
        }

        /// <summary>
        /// Send a single metric data point to analytics.
        /// </summary>
        /// <param name="value"></param>
        public void Record(FabricationPartBrowserMetrics metric, string value)
        {
            // Convenience overload that sends one metric through the dictionary overload.
            Record(new Dictionary<FabricationPartBrowserMetrics, string>() { { metric, value } });
        }

        /// <summary>
        /// Send metrics data point to analytics.
        /// </summary>
        public void Record(Dictionary<FabricationPartBrowserMetrics, string> metrics)
        {
            if (_application == null)
            {
                return;
            }
            // Any failure is written to the journal and never reaches the caller, so analytics
            // cannot interrupt the command.
            try
            {
                // Scope is a bit vector for where the data will be stored. some APIs mank require you to only include some of the bits
                // but all should still be available.
                var facetCore = new Core() { Scope = (Core.ScopeEnum)31, Type = Core.TypeEnum.Component };

                Component componentFacet = facetCore.Facet<Component>();
                componentFacet.ComponentName = _componentName;
                componentFacet.ComponentType = "waypoint";

                metrics.ToList().ForEach(kvp => {
                    var prefix = "Rvt.Attr.";
                    // For example, ReloadFiles is sent as "Rvt.Attr.ReloadFiles".
                    var metric = prefix + kvp.Key.ToString();
                    componentFacet.SetComponentAttribute(metric, kvp.Value);
                });

                // send data
                _application.SendAdpData(facetCore);
            }
            catch (Exception ex)
            {
                JournalWriterHelper.WriteComment("ADP Collect Data",
                   $"Collect ADP analytical data failed: {ex.Message}");
            }
        }
    }
}
