// Stands in for the coordination-model reader: NavisworksServer, the drawing server of a linked model file and its handle. No model is read here: creating a server gives null.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.CoordinationModel.Navisworks.Application
{
    public class NavisworksServer : IExternalServer
    {
        private readonly Guid m_id = Guid.NewGuid();

        public List<Element> Instances { get; } = new List<Element>();
        public ElementId HandleId { get; set; } = ElementId.InvalidElementId;
        public bool IsHandleInvalid => HandleId == ElementId.InvalidElementId;
        public string SourceId { get; set; }
        public bool IsEmpty => true;

        public Guid GetServerId() => m_id;
        public ExternalServiceId GetServiceId() => ExternalServices.BuiltInExternalServices.DirectContext3DService;
        public string GetName() => "Coordination model drawing server";
        public string GetVendorId() => "Autodesk";
        public string GetDescription() => "Draws a linked coordination model file";

        public void RegenerateHandleType()
        {
        }

        public void DestroyServer()
        {
            Instances.Clear();
        }

        public static NavisworksServer CreateServerAndHandle_Impl(Document document, string filePath, object fileCache, Enum positioning) => null;

        public static NavisworksServer CreateLoadedServer(Document document, string filePath, ElementId handleId, object fileCache) => null;

        public static NavisworksServer CreateUnloadedServer(Document document, string filePath, ElementId handleId, object fileCache) => null;
    }
}
