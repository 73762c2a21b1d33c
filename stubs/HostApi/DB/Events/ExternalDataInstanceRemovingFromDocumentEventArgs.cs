// Stand-in for the CAD host's data-model API: ExternalDataInstanceRemovingFromDocumentEventArgs, a link instance about to be removed from a document.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class ExternalDataInstanceRemovingFromDocumentEventArgs : EventArgs
    {
        public ExternalDataInstanceRemovingFromDocumentEventArgs(Document document, ElementId typeId, ElementId instanceId)
        {
            Document = document;
            TypeId = typeId;
            InstanceId = instanceId;
        }

        public Document Document { get; }
        public ElementId TypeId { get; }
        public ElementId InstanceId { get; }
    }
}
