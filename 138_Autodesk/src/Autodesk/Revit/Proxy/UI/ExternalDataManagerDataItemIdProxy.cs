/*
 * Carries one data item's id as a 64-bit value, zero until set.
 */
using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of ExternalDataManagerDataItemId.</summary>
    public class ExternalDataManagerDataItemIdProxy : UIProxy
    {
        public long Id { get; set; }
    }
}
