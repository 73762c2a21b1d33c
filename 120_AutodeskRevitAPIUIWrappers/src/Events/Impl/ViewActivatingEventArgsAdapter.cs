/*
 * Holds an already wrapped document, set once in the constructor, for handlers notified before a
 * view activates.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.APIUI.Wrappers.Events.Impl
{
    [ExcludeFromCodeCoverage]
    public class ViewActivatingEventArgsAdapter : IViewActivatingEventArgs
    {
        public ViewActivatingEventArgsAdapter(IDocument document)
        {
            Document = document;
        }

        public IDocument Document { get; }
    }
}
