using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of ManagedCallEventArgs.</summary>
    public class ManagedCallEventArgsProxy : UIProxy
    {
        /// <summary>The options of the dialog the host asks an add-in to show.</summary>
        public object DialogOptions { get; set; }

        /// <summary>The dialog's result, as the add-in sets it; -1 until an add-in answers.</summary>
        public int Result { get; set; } = -1;
    }
}
