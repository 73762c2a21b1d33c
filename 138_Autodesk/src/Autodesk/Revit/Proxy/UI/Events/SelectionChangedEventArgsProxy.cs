/*
 * Carries a selection change to handlers: the document it happened in and the references that make
 * up the selection.
 */
using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of SelectionChangedEventArgs.</summary>
    public class SelectionChangedEventArgsProxy : UIProxy
    {
        public Autodesk.Revit.DB.Document Document { get; set; }

        /// <summary>
        /// No initializer, so this stays null until the host assigns a list.
        /// </summary>
        public System.Collections.Generic.IList<Autodesk.Revit.DB.Reference> References { get; set; }
    }
}
