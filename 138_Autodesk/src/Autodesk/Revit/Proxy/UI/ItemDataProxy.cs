using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of ItemData: the item's name and tool tip.</summary>
    public class ItemDataProxy : UIProxy
    {
        public ItemDataProxy(string name) => Name = name;

        public string Name { get; set; }

        public string ToolTip { get; set; }
    }
}
