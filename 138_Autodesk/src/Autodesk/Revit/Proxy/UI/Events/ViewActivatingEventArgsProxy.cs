using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of ViewActivatingEventArgs: the document whose active view is about to change.</summary>
    public class ViewActivatingEventArgsProxy : UIProxy
    {
        public Document Document { get; set; }
    }
}
