/*
 * Wraps the Revit command-availability event arguments so handlers can read and set them through
 * ICanExecuteEventArgs. Both properties pass straight through to the wrapped instance, so a value
 * set here is the value Revit itself sees, and nothing is held in the adapter.
 */
#region Namespaces

using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.API.Wrappers.Helpers;
using revitDB = Autodesk.Revit.DB;
using revitDBEvents = Autodesk.Revit.DB.Events;
using revitUIEvents = Autodesk.Revit.UI.Events;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Events.Impl
{
    [ExcludeFromCodeCoverage]
    public class CanExecuteEventArgsAdapter : RevitAdapter<revitUIEvents.CanExecuteEventArgs>, ICanExecuteEventArgs
    {
        public CanExecuteEventArgsAdapter(revitUIEvents.CanExecuteEventArgs instance) : base(instance)
        {
        }

        public bool CanExecute
        {
            get { return Instance.CanExecute; }
            set { Instance.CanExecute = value; }
        }
        public bool IsChecked
        {
            get { return Instance.IsChecked; }
            set { Instance.IsChecked = value; }
        }
    }
}
