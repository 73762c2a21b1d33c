/*
 * Wraps Revit's command-executed arguments and declares nothing beyond the constructor, so all of
 * its behaviour comes from the RevitAdapter base.
 */
using System.Diagnostics.CodeAnalysis;
using revitUIEvents = Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.APIUI.Wrappers.Events.Impl
{
    [ExcludeFromCodeCoverage]
    public class ExecutedEventArgsAdapter : Revit.API.Wrappers.RevitAdapter<revitUIEvents.ExecutedEventArgs>, IExecutedEventArgs
    {
        public ExecutedEventArgsAdapter(revitUIEvents.ExecutedEventArgs instance) : base(instance)
        {
        }
    }
}
