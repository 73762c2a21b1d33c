/*
 * Wraps Revit's idling-event arguments for the IIdlingEventArgs interface. It declares nothing
 * beyond a constructor that passes the instance to the RevitAdapter base;
 * UIControlledApplicationAdapter creates one for each idling callback before raising its Idling
 * event.
 */
#region Namespaces

using System.Diagnostics.CodeAnalysis;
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
    public class IdlingEventArgsAdapter : Revit.API.Wrappers.RevitAdapter<revitUIEvents.IdlingEventArgs>, IIdlingEventArgs
    {
        public IdlingEventArgsAdapter(revitUIEvents.IdlingEventArgs instance) : base(instance)
        {
        }
    }
}
