using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of CommandEventArgs: the command the event is about and the active document.</summary>
    public class CommandEventArgsProxy : UIProxy
    {
        public RevitCommandIdProxy CommandId { get; set; }

        public Document ActiveDocument { get; set; }
    }
}
