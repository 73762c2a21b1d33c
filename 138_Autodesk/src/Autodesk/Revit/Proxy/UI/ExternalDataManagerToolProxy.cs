/*
 * Holds a tool's command id together with the ids of the commands grouped under it.
 */
using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of ExternalDataManagerTool.</summary>
    public class ExternalDataManagerToolProxy : UIProxy
    {
        public Autodesk.Revit.UI.ExternalDataManagerCommandId CommandId { get; set; }
        /// <summary>
        /// The setter keeps the caller's list itself, not a copy, and the property is null until
        /// set.
        /// </summary>
        public System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerCommandId> ChildCommandIds { get; set; }
    }
}
