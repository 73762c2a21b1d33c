// Stand-in for the CAD host's user interface: links a local file through the external-data servers (drawing the link once) and deletes an element, printing what the add-ins did.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;
using Autodesk.Revit.DB.ExternalData;
using Autodesk.Revit.DB.ExternalService;

namespace Host
{
    /// <summary>
    /// Plays two user actions on an open model. Link makes an external-data link to a local file
    /// and prints the type's properties, status and outline from its server. It then counts the
    /// mesh buffers flushed in a single draw, throwing away any flushed before it. Delete removes
    /// one element in one transaction and prints the failures posted meanwhile, with the document's
    /// storage before and after.
    /// </summary>
    internal static class ExternalDataRun
    {
        /// <summary>The host's link command for a local file: makes the link, then draws it once in the active view.</summary>
        internal static int Link(Document document, string file)
        {
            if (document == null) { Console.WriteLine("Link: no model is open"); return 1; }
            try
            {
                ElementId instanceId = ExternalDataTypeManager.LinkLocalFile(document, Path.GetFullPath(file));
                var typeId = document.GetElement(instanceId)?.GetTypeId();
                ExternalDataType data = ExternalDataTypeManager.GetExternalDataType(document, typeId);
                var server = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalDataTypeService)?.GetServer(data.ServerId) as IExternalDataTypeServer;
                Console.WriteLine($"Linked \"{Path.GetFileName(file)}\" through \"{server.GetName()}\": type {typeId} \"{data.DisplayName}\", instance {instanceId}");
                Console.WriteLine($"  properties: {string.Join(", ", data.GetPropertiesInformation().Select(p => $"{p.Key}={p.Value}"))}");
                Console.WriteLine($"  status: {server.GetStatus(document, typeId, data)}");
                Outline outline = server.GetOutline(document, document.ActiveView, data);
                Console.WriteLine($"  outline: {outline?.MinimumPoint} .. {outline?.MaximumPoint}");
                DrawContext.TakeFlushedBuffers();
                server.Draw(document, document.ActiveView, DisplayStyle.Shading, data, instanceId);
                var flushed = DrawContext.TakeFlushedBuffers();
                Console.WriteLine($"  draw: {flushed.Count} mesh buffer(s), {flushed.Sum(f => f.VertexCount)} vertices, {flushed.Sum(f => f.PrimitiveCount)} {string.Join("/", flushed.Select(f => f.PrimitiveType).Distinct())} primitives");
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine($"Link \"{file}\" failed: {e.GetType().Name}: {e.Message}");
                return 1;
            }
        }

        /// <summary>The user deletes an element: one transaction, so the add-ins' updaters run on commit.</summary>
        internal static int Delete(Document document, string id)
        {
            if (document == null) { Console.WriteLine("Delete: no model is open"); return 1; }
            var elementId = new ElementId(long.Parse(id));
            int posted = document.PostedFailures.Count;
            PrintStorage(document);
            using (var transaction = new Transaction(document, "Delete"))
            {
                transaction.Start();
                try
                {
                    document.Delete(elementId);
                }
                catch (Exception e)
                {
                    transaction.RollBack();
                    Console.WriteLine($"Delete {id} failed: {e.Message}");
                    return 1;
                }
                Console.WriteLine($"Delete {id}: {transaction.Commit()}");
            }
            foreach (Autodesk.Revit.DB.FailureMessage failure in document.PostedFailures.Skip(posted))
                Console.WriteLine($"  posted {failure.GetSeverity()}: {failure.GetDescriptionText()}");
            PrintStorage(document);
            return 0;
        }

        /// <summary>The document's generic storage (where add-ins keep their repositories): each repository and its entries; then each element's entities of the schemas built.</summary>
        private static void PrintStorage(Document document)
        {
            GenericRepoLocalStorage storage = GenericRepoLocalStorage.GetGenericRepoLocalStorage(document);
            foreach (string name in storage?.GetRepoNames() ?? new List<string>())
                Console.WriteLine($"  storage {name}: {string.Join("; ", storage.GetRepoData(name).Select(e => e.Value))}");
            foreach (Element element in new FilteredElementCollector(document))
                foreach (var schema in element.GetEntitySchemaGuids().Select(Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup).Where(s => s != null))
                    Console.WriteLine($"  storage {schema.GUID} ({schema.SchemaName}) on {element.Id}: {element.GetEntity(schema)}");
        }
    }
}
