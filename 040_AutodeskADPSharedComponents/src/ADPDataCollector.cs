/*
 * Sends named analytics events through Revit's ADP channel. SetApplication must run first to
 * capture the add-in id and controlled application. Each later CollectADPData call wraps a
 * waypoint name and its string attributes in a Core facet, then sends it.
 */
using System;
using System.Collections.Generic;
using Autodesk.ADPDesktopSDK.Facets;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.ADPSharedComponents
{
    public class ADPDataCollector
    {
        private AddInId m_addInId;
        private ControlledApplication m_application;

        public ADPDataCollector()
        {
        }

        public void SetApplication(UIControlledApplication application)
        {
            m_addInId = application.ActiveAddInId;
            m_application = application.ControlledApplication;
        }

        public void CollectADPData(string waypoint, Dictionary<string, string> attributes)
        {
            // Both fields stay null until SetApplication has run, so calls made earlier are
            // silently dropped.
            if (m_application == null || m_addInId == null) return;
            if (string.IsNullOrWhiteSpace(waypoint) || attributes.Count == 0) return;

            try
            {
                Core coreFacet = new Core(null)
                {
                    Scope = Core.ScopeEnum.Software | Core.ScopeEnum.Usage | Core.ScopeEnum.You,
                    Type = Core.TypeEnum.Analytic
                };

                var component = coreFacet.Facet<Component>();
                component.ComponentName = waypoint;
                component.ComponentType = "waypoint";
                foreach (var kvp in attributes)
                {
                    // Entries with an empty key or null value are skipped, but an empty-string
                    // value is still sent.
                    if (!string.IsNullOrEmpty(kvp.Key) && kvp.Value != null)
                        component.SetComponentAttribute(kvp.Key, kvp.Value);
                }

                m_application.SendAdpData(m_addInId, coreFacet);
            }
            catch (Exception e)
            {
                // The error message is written to the journal and not rethrown, so a failed send
                // does not reach the caller.
                m_application.WriteJournalComment($"Collect ADP analytical data failed: {e.Message}", true);
            }
        }
    }
}
