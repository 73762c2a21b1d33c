// Stands in for the coordination-model reader: NavisworksServer, the drawing server of a linked model file and its handle. No model is read here: creating a server gives null.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModel.Navisworks.Application
{
    public class NavisworksServer
    {
        private readonly Guid m_id = Guid.NewGuid();

        public List<Element> Instances { get; } = new List<Element>();
        public ElementId HandleId { get; set; } = ElementId.InvalidElementId;
        public bool IsHandleInvalid => HandleId == ElementId.InvalidElementId;
        public string FilePath { get; set; }

        public Guid GetServerId() => m_id;

        public static NavisworksServer CreateServerAndHandle_Impl(Document document, string filePath, object fileCache, NavisworksLinkPositionType positioning) => null;

        public static NavisworksServer CreateLoadedServer(Document document, string filePath, ElementId handleId, object fileCache) => null;

        public static NavisworksServer CreateUnloadedServer(Document document, string filePath, ElementId handleId, object fileCache) => null;
    }
}
