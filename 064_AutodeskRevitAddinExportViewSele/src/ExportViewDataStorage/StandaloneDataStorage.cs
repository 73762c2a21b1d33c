/*
 * Stores which views are to be exported as a list of view element ids in an extensible-storage
 * entity. The entity is kept on the first element of a subclass-chosen class that carries it.
 * Setting an option reads the whole list, drops the view's id, and adds it back if the view is to
 * be exported. A fresh entity is then written over the old one. The schema is found by the
 * subclass's GUID, or built on first use with public read and vendor-only write access. A document
 * without a storage element reads as an empty list.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Addin.ExportViewSelector.ExportViewDataStorage
{
    /// <summary>
    /// Keeps the ids of the views to export in one entity on a single storage element of the document.
    /// </summary>
    internal abstract class StandaloneDataStorage : IExportViewDataStorage
    {
        #region Class Constructors
        protected StandaloneDataStorage(Autodesk.Revit.DB.Document activeDoc)
        {
            Document = activeDoc;
        }
        #endregion

        #region Public functions
        public bool SetExportOption(Autodesk.Revit.DB.View view, bool isExport)
        {
            // Only live views of the document this store was made for can be set; any other view
            // returns false without writing.
            if (view == null || !view.IsValidObject || view.Document != Document)
            {
                return false;
            }

            List<ElementId> ids = ReadViewIds(Document).ToList();
            // Removing the id before adding it keeps each id in the list at most once, however
            // often a view is set to export.
            ids.RemoveAll(id => id == view.Id);
            if (isExport)
            {
                ids.Add(view.Id);
            }

            // A storage element is created only when one is needed for writing. A subclass may
            // return null here, which fails the call.
            Element storage = GetDataStorageElement(Document) ?? CreateDataStorageElement();
            if (storage == null)
            {
                return false;
            }

            // A whole new entity replaces the old one, so the full list written here becomes the
            // stored state.
            Entity entity = new Entity(ExportViewSchema);
            entity.Set<IList<ElementId>>(ExportViewSchema.GetField(ExportViewIdListFieldName), ids);
            storage.SetEntity(entity);
            return true;
        }

        public bool GetExportOption(Autodesk.Revit.DB.View view)
        {
            if (view == null || !view.IsValidObject || view.Document != Document)
            {
                return false;
            }

            return ReadViewIds(Document).Contains(view.Id);
        }

        public bool CanRetrieveOptions(Autodesk.Revit.DB.Document doc)
        {
            return doc != null && GetDataStorageElement(doc) != null;
        }

        public List<Autodesk.Revit.DB.View> GetExportViews(Autodesk.Revit.DB.Document doc)
        {
            // Ids of views deleted since they were stored are dropped.
            return ReadViewIds(doc).Select(id => doc.GetElement(id)).OfType<Autodesk.Revit.DB.View>().ToList();
        }
        #endregion

        #region Protected functions
        /// <summary>
        /// The class of the element that holds the entity.
        /// </summary>
        abstract protected Type DataStorageType { get; }

        /// <summary>
        /// Gives the element to hold the entity when the document has none yet.
        /// </summary>
        abstract protected Autodesk.Revit.DB.Element CreateDataStorageElement();

        abstract protected Guid SchemaGuid { get; }

        protected Autodesk.Revit.DB.Document Document { get; }
        #endregion

        #region Private functions
        private Element GetDataStorageElement(Autodesk.Revit.DB.Document doc)
        {
            // Only an element of the storage class that carries a valid entity of this schema
            // counts; other elements of that class are passed over.
            return new FilteredElementCollector(doc).OfClass(DataStorageType)
                .FirstOrDefault(e => e.GetEntity(ExportViewSchema).IsValid());
        }

        private IList<ElementId> ReadViewIds(Autodesk.Revit.DB.Document doc)
        {
            Element storage = doc == null ? null : GetDataStorageElement(doc);
            // A null document, a missing storage element or an absent field value all yield an
            // empty list, so callers never receive null.
            return storage?.GetEntity(ExportViewSchema).Get<IList<ElementId>>(ExportViewIdListFieldName) ?? new List<ElementId>();
        }

        private Schema ExportViewSchema
        {
            get
            {
                Schema schema = Schema.Lookup(SchemaGuid);
                if (schema == null)
                {
                    SchemaBuilder schemaBuilder = new SchemaBuilder(SchemaGuid);
                    schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                    schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
                    schemaBuilder.SetVendorId(ExportViewUtility.VendorId);
                    schemaBuilder.AddArrayField(ExportViewIdListFieldName, typeof(ElementId));
                    schemaBuilder.SetSchemaName("ExportViewSchema");
                    schema = schemaBuilder.Finish();
                }

                return schema;
            }
        }

        private const string ExportViewIdListFieldName = "ExportViewIdList";
        #endregion
    }
}
