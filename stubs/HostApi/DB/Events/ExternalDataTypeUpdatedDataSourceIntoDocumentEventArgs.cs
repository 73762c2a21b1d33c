// Stand-in for the CAD host's data-model API: ExternalDataTypeUpdatedDataSourceIntoDocumentEventArgs, a link type that was given a new data source.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class ExternalDataTypeUpdatedDataSourceIntoDocumentEventArgs : EventArgs
    {
        public ExternalDataTypeUpdatedDataSourceIntoDocumentEventArgs(Document document, ElementId typeId, string projectId, string itemId)
        {
            Document = document;
            TypeId = typeId;
            ProjectId = projectId;
            ItemId = itemId;
        }

        public Document Document { get; }
        public ElementId TypeId { get; }
        public string ProjectId { get; }
        public string ItemId { get; }
    }
}
