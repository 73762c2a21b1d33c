using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Selection
{
    /// <summary>The host side of Selection: the selection of one document shown in the user interface.</summary>
    public class SelectionProxy : UIProxy
    {
        public SelectionProxy(UIDocumentProxy document) => Document = document;

        public UIDocumentProxy Document { get; }

        /// <summary>The ids of the selected elements, in the order they were selected.</summary>
        public List<ElementId> SelectedIds => Document.SelectedIds;

        internal unsafe void* getNativeObjectAsModScope() => getNativeObject();
    }
}
