/*
 * Holds an already wrapped active view and document as read-only values instead of wrapping a
 * Revit object. UIControlledApplicationAdapter fills it from its adapter caches when Revit reports
 * a view activation.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.APIUI.Wrappers.Impl;
using revitDBEvents = Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.APIUI.Wrappers.Events.Impl
{
    [ExcludeFromCodeCoverage]
    public class ViewActivatedEventArgsAdapter : IViewActivatedEventArgs
    {
        public ViewActivatedEventArgsAdapter(IView currentActiveView, IDocument document)
        {
            CurrentActiveView = currentActiveView;
            Document = document;
        }

        public IView CurrentActiveView { get; }

        public IDocument Document { get; }
    }
}
