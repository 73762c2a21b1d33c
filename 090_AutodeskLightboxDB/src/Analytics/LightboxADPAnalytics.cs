/*
 * Sends Revit usage analytics for the Lightbox component through the ADP desktop SDK. One lazily
 * created instance holds a fixed add-in id and the ControlledApplication. SetApplication must run
 * before CollectADPData, because until then each collection call returns without sending anything.
 * Each call builds a usage record named after the waypoint and adds the "Rvt.Attr." prefix to
 * attribute keys that lack it. It then sends the record with or without the add-in id, and writes
 * any failure to the journal instead of throwing it.
 */
using System;
using System.Collections.Generic;
using Autodesk.ADPDesktopSDK;
using Autodesk.ADPDesktopSDK.Facets;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.LightboxDB.Analytics
{
    internal class LightboxADPAnalytics
    {
        const string _LightboxComponent = "Rvt.Lightbox";

        static LightboxADPAnalytics _instance = null;

        private AddInId _rvtAddinId;
        private ControlledApplication _app;

        private LightboxADPAnalytics()
        {
            _rvtAddinId = new AddInId(new Guid("F8DDCB9B-9260-4B21-9F09-EA4622763B83"));
        }

        public static LightboxADPAnalytics Instance
        {
            get
            {
                // The instance is created on first access and then reused, since nothing in this
                // class resets the static field.
                if (_instance == null)
                {
                    _instance = new LightboxADPAnalytics();
                }

                return _instance;
            }
        }

        public void SetApplication(ControlledApplication app)
        {
            _app = app;
        }

        public void CollectADPData(string waypointName, Dictionary<string, string> attributes, bool sendAddInInfo = false)
        {
            if (_app == null)
            {
                return;
            }

            try
            {
                Core core = new Core();
                core.Type = Core.TypeEnum.USAGE;
                core.Scope = Core.ScopeEnum.APPLICATION | Core.ScopeEnum.EVENT | Core.ScopeEnum.SESSION;

                Component component = core.Facet<Component>();
                // For example, waypoint "ChangesReviewBrowser" gives the component name
                // "Rvt.Lightbox.ChangesReviewBrowser".
                component.ComponentName = $"{_LightboxComponent}.{waypointName}";
                component.ComponentType = "waypoint";

                foreach (var ele in attributes)
                {
                    string attr = "";
                    // Keys that are already prefixed are kept as they are, so both "ElementName"
                    // and "Rvt.Attr.ElementName" are sent as "Rvt.Attr.ElementName".
                    if (ele.Key.StartsWith("Rvt.Attr."))
                    {
                        attr = ele.Key;
                    }
                    else
                    {
                        attr = $"Rvt.Attr.{ele.Key}";
                    }

                    component.SetComponentAttribute(attr, ele.Value);
                }


                // When true, the record is tagged with the add-in id created in the constructor.
                if (sendAddInInfo)
                {
                    _app.SendAdpData(_rvtAddinId, core);
                }
                else
                {
                    _app.SendAdpData(core);
                }
            }
            catch (Exception ex)
            {
                // Errors from building or sending the record are logged to the Revit journal and
                // not rethrown.
                _app.WriteJournalComment($"Collect ADP analytical data failed: {ex.Message}", true);
                return;
            }
        }
    }
}
