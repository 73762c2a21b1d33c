using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of CanExecuteEventArgs: what the handlers answered.</summary>
    public class CanExecuteEventArgsProxy : CommandEventArgsProxy
    {
        public bool CanExecute { get; set; }

        public bool IsChecked { get; set; }

        public bool IsAllowedInEditMode { get; set; }
    }
}
