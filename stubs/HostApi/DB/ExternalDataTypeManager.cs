// Stand-in for the CAD host's data-model API: ExternalDataTypeManager, the links to external data in a document: handle types holding the data and their direct-shape instances; links made, updated and looked up through the external-data-type servers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.ExternalData;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.DB
{
    public static class ExternalDataTypeManager
    {
        private static IEnumerable<ExternalDataHandleType> HandleTypes(Document doc, Guid serverId) =>
            doc.Elements.OfType<ExternalDataHandleType>().Where(t => t.Data != null && t.Data.ServerId == serverId);

        /// <summary>The link type that holds the data (the same object or data of the same id).</summary>
        private static ExternalDataHandleType HandleType(Document doc, ExternalDataType data) =>
            doc.Elements.OfType<ExternalDataHandleType>().FirstOrDefault(t => t.Data == data || t.Data != null && data != null && t.Data.Id == data.Id);

        private static IEnumerable<DirectShape> Instances(Document doc, ElementId typeId) =>
            doc.Elements.OfType<DirectShape>().Where(e => e.GetTypeId() == typeId);

        internal static IExternalDataTypeServer GetServer(Guid serverId) =>
            ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalDataTypeService)?.GetServer(serverId) as IExternalDataTypeServer;

        /// <summary>The data of the server's link types in the document, by type id.</summary>
        public static IDictionary<ElementId, ExternalDataType> GetExternalDataTypes(Document doc, Guid serverId) =>
            HandleTypes(doc, serverId).ToDictionary(t => t.Id, t => t.Data);

        /// <summary>The data of the server's link instances in the document, by instance id.</summary>
        public static IDictionary<ElementId, ExternalDataType> GetExternalDataTypeInstances(Document doc, Guid serverId)
        {
            var result = new Dictionary<ElementId, ExternalDataType>();
            foreach (ExternalDataHandleType type in HandleTypes(doc, serverId))
                foreach (DirectShape instance in Instances(doc, type.Id))
                    result[instance.Id] = type.Data;
            return result;
        }

        public static ExternalDataType GetExternalDataType(Document doc, ElementId typeId) => (doc.GetElement(typeId) as ExternalDataHandleType)?.Data;

        public static ISet<ElementId> GetInstancesOfExternalDataType(Document doc, ExternalDataType data)
        {
            ExternalDataHandleType type = HandleType(doc, data);
            return type == null ? new HashSet<ElementId>() : Instances(doc, type.Id).Select(e => e.Id).ToHashSet();
        }

        /// <summary>Gives the link type new data (needs an open transaction).</summary>
        public static void UpdateExternalDataTypeForLink(Document doc, ElementId typeId, ExternalDataType data)
        {
            if (!(doc.GetElement(typeId) is ExternalDataHandleType type))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The element is not a link type.", "typeId");
            ExternalDataType old = type.Data;
            type.Modify(() => type.Data = old);
            type.Data = data;
        }

        /// <summary>Asks the link's server to update the link to its latest data; true when it did.</summary>
        public static bool UpdateLinkToLatestExternalData(Document doc, ElementId typeId)
        {
            ExternalDataType data = GetExternalDataType(doc, typeId);
            return data != null && GetServer(data.ServerId)?.UpdateToLatestExternalData(doc, typeId, data) == true;
        }

        /// <summary>Starts an update of the link to its latest data: the server is asked for it.</summary>
        public static void BeginUpdateLinkToLatestExternalData(Document doc, ElementId typeId)
        {
            ExternalDataType data = GetExternalDataType(doc, typeId);
            if (data != null)
                GetServer(data.ServerId)?.RequestUpdateToLatestExternalData(doc, typeId, data);
        }

        /// <summary>Ends an update: the link type takes the new data; false when there is none.</summary>
        public static bool EndUpdateLinkToLatestExternalData(Document doc, ElementId typeId, ExternalDataType newData)
        {
            if (newData == null || !(doc.GetElement(typeId) is ExternalDataHandleType))
                return false;
            UpdateExternalDataTypeForLink(doc, typeId, newData);
            return true;
        }

        /// <summary>The external object id a reference into a link points at; empty for a reference to a plain element.</summary>
        public static string GetOriginalExternalId(Document doc, Reference reference)
        {
            if (reference == null || !(doc.GetElement(reference.ElementId) is DirectShape instance))
                return string.Empty;
            ExternalDataType data = GetExternalDataType(doc, instance.GetTypeId());
            if (data == null || reference.ExternalObjectKey < 0)
                return string.Empty;
            return GetServer(data.ServerId)?.GetExternalObjectOriginalId(data, reference.ExternalObjectKey) ?? string.Empty;
        }

        /// <summary>A reference to the external object of the link instance whose item is the lineage; null when none holds it.</summary>
        public static Reference GetReferenceOfExternalObject(Document doc, string externalId, string lineageId)
        {
            foreach (ExternalDataHandleType type in doc.Elements.OfType<ExternalDataHandleType>())
            {
                if (type.Data == null || !(type.Data.GetPropertiesInformation().Values.Contains(lineageId)))
                    continue;
                int key = GetServer(type.Data.ServerId)?.GetObjectKey(type.Data, externalId) ?? -1;
                DirectShape instance = Instances(doc, type.Id).FirstOrDefault();
                if (key >= 0 && instance != null)
                    return new Reference(instance) { ExternalObjectKey = key };
            }
            return null;
        }

        /// <summary>
        /// Links a local file (the host's link command): the active external-data-type server whose name
        /// or description names the file's extension makes the data, and a link type and one instance
        /// are added in a transaction. Returns the instance id; raises the instance-added event.
        /// </summary>
        public static ElementId LinkLocalFile(Document doc, string filePath)
        {
            string extension = Path.GetExtension(filePath)?.ToLowerInvariant() ?? "";
            var service = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalDataTypeService) as MultiServerService;
            IExternalDataTypeServer server = service?.GetActiveServerIds().Select(GetServer)
                .FirstOrDefault(s => s != null && extension.Length > 1 && (s.GetName() + " " + s.GetDescription()).ToLowerInvariant().Contains(extension));
            if (server == null)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "No external data server links files of this kind.", "filePath");
            ExternalDataType data;
            ElementId typeId, instanceId;
            using (var transaction = new Transaction(doc, "Link " + Path.GetFileName(filePath)))
            {
                transaction.Start();
                data = server.GetNewExternalDataType(doc, filePath, new CoordinationModelLinkOptions(), Transform.Identity);
                if (data == null)
                {
                    transaction.RollBack();
                    return ElementId.InvalidElementId;
                }
                ExternalDataHandleType type = doc.CreateElement(new ExternalDataHandleType { Data = data });
                DirectShape instance = doc.CreateElement(new DirectShape());
                instance.TypeId = type.Id;
                instance.SetDirectContextTransform(data.GetInitialTransform());
                typeId = type.Id;
                instanceId = instance.Id;
                transaction.Commit();
            }
            doc.Application?.RaiseExternalDataInstanceAddedIntoDocument(doc, typeId, instanceId, data);
            return instanceId;
        }

        /// <summary>Places one more instance of the link whose data this is (in a transaction); returns its id.</summary>
        public static ElementId AddLink(Document doc, ExternalDataType data)
        {
            ExternalDataHandleType type = HandleType(doc, data);
            if (type == null)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The data belongs to no link type.", "data");
            ElementId instanceId;
            using (var transaction = new Transaction(doc, "Place Instance"))
            {
                transaction.Start();
                DirectShape instance = doc.CreateElement(new DirectShape());
                instance.TypeId = type.Id;
                instance.SetDirectContextTransform(data.GetInitialTransform());
                instanceId = instance.Id;
                transaction.Commit();
            }
            doc.Application?.RaiseExternalDataInstanceAddedIntoDocument(doc, type.Id, instanceId, data);
            return instanceId;
        }

        /// <summary>The host's add-link command: its file browser opens, and here the user cancels it.</summary>
        public static void OnAddLink_Click(Document doc, Guid serverId, bool cloud) { }

        /// <summary>Reloads a link: from its own source through its server; reloading from another source asks for a file, which the user cancels here.</summary>
        public static void ReloadLink(Document doc, ElementId typeId, bool newSource)
        {
            if (!newSource)
                UpdateLinkToLatestExternalData(doc, typeId);
        }

        /// <summary>Unloads a link; nothing is drawn in this session, so there is nothing to release.</summary>
        public static void UnloadLink(Document doc, ElementId typeId) { }

        /// <summary>Removes a link type and its instances (in a transaction).</summary>
        public static void RemoveLinkType(Document doc, ElementId typeId)
        {
            using (var transaction = new Transaction(doc, "Remove Link"))
            {
                transaction.Start();
                doc.Delete(Instances(doc, typeId).Select(e => e.Id).Append(typeId).ToList());
                transaction.Commit();
            }
        }
    }
}
