// Stand-in for the CAD host's data-model API: ExternalDataInstanceAddedIntoDocumentEventArgs, a link instance added to a document.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class ExternalDataInstanceAddedIntoDocumentEventArgs : EventArgs
    {
        public ExternalDataInstanceAddedIntoDocumentEventArgs(Document document, ElementId typeId, ElementId newInstanceId, string projectId, string itemId)
        {
            Document = document;
            TypeId = typeId;
            NewInstanceId = newInstanceId;
            ProjectId = projectId;
            ItemId = itemId;
        }

        public Document Document { get; }
        public ElementId TypeId { get; }
        public ElementId NewInstanceId { get; }
        public string ProjectId { get; }
        public string ItemId { get; }
    }
}
