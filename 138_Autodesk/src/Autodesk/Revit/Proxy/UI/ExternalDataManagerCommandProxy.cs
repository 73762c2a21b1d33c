/*
 * Records one external data manager command (its id, name, run flag and multi-item flag) beside
 * one static list shared across the session; that List does not reject duplicates.
 */
using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of ExternalDataManagerCommand.</summary>
    public class ExternalDataManagerCommandProxy : UIProxy
    {
        /// <summary>The commands registered in this session, in order.</summary>
        public static readonly System.Collections.Generic.List<ExternalDataManagerCommandProxy> Registered = new System.Collections.Generic.List<ExternalDataManagerCommandProxy>();
        public Autodesk.Revit.UI.ExternalDataManagerCommandId Id { get; set; }
        /// <summary>
        /// Empty, not null, by default.
        /// </summary>
        public string Name { get; set; } = "";
        public bool Executable { get; set; } = true;
        public bool SupportMultiItems { get; set; }
    }
}
