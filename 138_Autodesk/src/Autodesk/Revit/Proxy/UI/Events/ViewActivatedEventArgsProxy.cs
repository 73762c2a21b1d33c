using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of ViewActivatedEventArgs: the document and the view just made active.</summary>
    public class ViewActivatedEventArgsProxy : UIProxy
    {
        public Document Document { get; set; }

        public View CurrentActiveView { get; set; }

        public View PreviousActiveView { get; set; }
    }
}
