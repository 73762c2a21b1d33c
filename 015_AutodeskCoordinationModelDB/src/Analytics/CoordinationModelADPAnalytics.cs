/*
 * Sends analytics waypoint events through the Revit application's ADP data channel. One lazily
 * created instance holds the add-in id and the ControlledApplication, and SetApplication must be
 * called before CollectADPData, or collection silently does nothing. Each call builds a Core
 * waypoint facet with a Component facet named after the waypoint, adds the prefixed attributes,
 * and sends it. Any exception is written to the journal instead of being thrown.
 */
using Autodesk.ADPDesktopSDK.Facets;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace Autodesk.CoordinationModelDB.Analytics
{
    #region Class ADP_DATA_CollectientionClient
    /// <summary>
    /// Lightbox Analytics Collection Client.
    /// </summary>
    internal class CoordinationModelADPAnalytics
    {
        #region Analytics
        /// <summary>
        ///
        /// We need to carefully check Lightbox component if we rename the dll to avoid regression.
        ///
        /// We have followed the following naming convention for Lightbox Componentname:
        ///CompanyName.ProductName.ComponentLogicalGrouping
        /// </summary>
        private const string _LightboxComponent = "Rvt.CoordinationModel";
        //Singleton
        private static CoordinationModelADPAnalytics _instance;
        private AddInId _rvtAddinId;
        private ControlledApplication _app = null;
        private CoordinationModelADPAnalytics()
        {
            // The add-in id is built once per instance and is only used when a caller asks for
            // add-in info to be sent.
            _rvtAddinId = new AddInId(new Guid(Constants.AppId));
        }

        public static CoordinationModelADPAnalytics Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new CoordinationModelADPAnalytics();
                }
                return _instance;
            }
        }

        public void SetApplication(ControlledApplication app)
        {
            _app = app;
        }

        /// <summary>
        /// Sends analytics data.
        /// </summary>
        /// <param name="waypointName"></param>
        /// <param name="attributes"></param>
        public void CollectADPData(string waypointName, Dictionary<string,string> attributes, bool sendAddInInfo = false)
        {
            // With no application set, there is no channel to send on and no journal to write to,
            // so the call is dropped.
            if( _app == null )
                return;

            try
            {
                Core coreFacet = new Core();

                coreFacet.Scope = Core.ScopeEnum.OSA;
                coreFacet.Type = Core.TypeEnum.Waypoint;

                ADPDesktopSDK.Facets.Component appComponentFacet = coreFacet.Facet<ADPDesktopSDK.Facets.Component>();

                // For example, the waypoint "CoordinationModelSavedInDoc" gives the component name
                // "Rvt.CoordinationModel.CoordinationModelSavedInDoc".
                appComponentFacet.ComponentName = _LightboxComponent + "." + waypointName;
                appComponentFacet.ComponentType = "waypoint";

                foreach (KeyValuePair<string,string> val in attributes)
                {
                    string key = "";
                    // The prefix check keeps keys from getting a doubled prefix: "Status" becomes
                    // "Rvt.Attr.Status", while "Rvt.Attr.Status" is kept as it is.
                    if (val.Key.StartsWith("Rvt.Attr."))
                    {
                        key = val.Key;
                    }
                    else
                    {
                        key = "Rvt.Attr." + val.Key;
                    }
                    appComponentFacet.SetComponentAttribute(key, val.Value);
                }

                if (sendAddInInfo)
                {
                    _app.SendAdpData(_rvtAddinId, coreFacet);
                }
                else
                {
                    _app.SendAdpData(coreFacet);
                }
            }
            catch (Exception e)
            {
                // _app is known to be non-null here because of the check at the top of the method.
                string msg = string.Format("Collect ADP analytical data failed: {0}", e.Message);
                _app.WriteJournalComment(msg, true);
            }

        }
        #endregion //Analytics
    }

    #endregion Class ADP_DATA_CollectientionClient
}
