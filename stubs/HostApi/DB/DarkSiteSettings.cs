// Stand-in for the CAD host's data-model API: DarkSiteSettings, which online features an offline ("dark site") installation turns off; this host is online, so every feature is on unless turned off.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DarkSiteSettings
    {
        private static readonly DarkSiteSettings s_instance = new DarkSiteSettings();
        private readonly HashSet<string> m_disabled = new HashSet<string>();

        public static DarkSiteSettings GetInstance() => s_instance;

        public bool IsFeatureEnabled(string featureName) => !m_disabled.Contains(featureName);

        /// <summary>Turns a feature off, as an offline installation's settings do.</summary>
        public void DisableFeature(string featureName) => m_disabled.Add(featureName);
    }
}
