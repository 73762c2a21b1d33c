using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.Addin.ExportViewSelector
{
    /// <summary>
    /// A manager to store/retrieve export ViewSheetSet
    /// </summary>
    public class ExportViewSheetSetManager
    {
        #region Public Functions

        /// <summary>
        /// Get the singleton instance of the ExportViewSheetSetManager
        /// </summary>
        public static ExportViewSheetSetManager Instance
        {
            get
            {
                if( mInstance == null)
                {
                    mInstance = new ExportViewSheetSetManager();
                    // The constructor is implicit, so Reset runs here to leave the new instance
                    // with no document.
                    mInstance.Reset();
                }

                return mInstance;
            }
        }

        /// <summary>
        /// Get Export ViewSheetSet ID from data stored in Revit document
        /// </summary>
        /// <returns>
        /// The export ViewSheetSet ID if exist. Invalid ElementId if not exist.
        /// </returns>
        public ElementId GetExportViewSheetSetId()
        {
            // Reads the single int id of the oldest layout; a missing entity or field gives -1,
            // which becomes an invalid ElementId.
            long res = GetIntField( ExportOptionSchemaLegacy, ExportViewViewSheetSetIdFieldName );
            return new ElementId( res );
        }

        /// <summary>
        /// Get Export ViewSheetSet ID list from data stored in Revit document
        /// </summary>
        /// <returns>
        /// A list of Export ViewSheetSet IDs if exists. An empty list if not exist.
        /// </returns>
        public IList<ElementId> GetExportViewSheetSetListId()
        {
            IList<int> ids = GetIntIdArrayField(ExportOptionSchema, ExportViewViewSheetSetIdListFieldName);
            IList<ElementId> res = new List<ElementId>();
            foreach (int id in ids)
            {
                // The stored int is widened to long before building the ElementId; a stored value
                // such as 12345 gives ElementId 12345.
                long _id = id;
                res.Add(new ElementId(_id));
            }
            return res;
        }

        /// <summary>
        /// Get Export ViewSheetSet ID list from data stored in Revit document
        /// </summary>
        /// <returns>
        /// The export ViewSheetSet IDs if exist. A list of a single invalid ElementId if not exist.
        /// </returns>
        public IList<ElementId> GetExportViewSheetSetIdArray()
        {
            // The order matters: 64-bit data is read as real ElementIds, the int-list layout is
            // converted, and legacy or mixed data falls back to one id.
            switch (UseLegacyData)
            {
                case SchemaDataStatus.NewSchemaWith64Bit:
                    return GetElementIdArrayField( Export64BitIdSchema, ExportViewViewSheetSetIdListFieldName );
                case SchemaDataStatus.NewSchema:
                    return GetExportViewSheetSetListId();
                case SchemaDataStatus.OnlyLegacySchema:
                case SchemaDataStatus.OverwrittenNewSchema:
                    return new List<ElementId> { GetExportViewSheetSetId() };
                default:
                    // NoSchema still gives a one-item list, holding an invalid id, never an empty
                    // list.
                    return new List<ElementId> { ElementId.InvalidElementId };
            }
        }

        /// <summary>
        /// Get the Major version of the exported views
        /// </summary>
        public int GetMajorVersion()
        {
            // Schemas are tried oldest first, and -1 from one means it is missing or unreadable,
            // so the next is tried; if all three fail the result is -1.
            int res = GetIntField(ExportOptionSchemaLegacy, ExportViewMajorVersionFieldName);
            if (res == InvalidIdValue)
            {
                res = GetIntField(ExportOptionSchema, ExportViewMajorVersionFieldName);
                if (res == InvalidIdValue)
                { 
                    res = GetIntField(Export64BitIdSchema, ExportViewMajorVersionFieldName);
                }
            }
            return res;
        }

        /// <summary>
        /// Get the Minor version of the exported views
        /// </summary>
        public int GetMinorVersion()
        {
            // Uses the same oldest-first fallback as GetMajorVersion, so the two numbers may come
            // from different schemas.
            int res = GetIntField(ExportOptionSchemaLegacy, ExportViewMinorVersionFieldName);
            if (res == InvalidIdValue)
            {
                res = GetIntField(ExportOptionSchema, ExportViewMinorVersionFieldName);
                if (res == InvalidIdValue)
                {
                    res = GetIntField(Export64BitIdSchema, ExportViewMinorVersionFieldName);
                }
            }
            return res;
        }

        /// <summary>
        /// Initialize the ExportViewSheetSetManager
        /// </summary>
        /// <param name="doc">The Revit document</param>
        /// <returns>
        /// Whether the initialization is successful
        /// </returns>
        public bool Initialize(Document doc)
        {
            // A null document keeps the current document instead of resetting it.
            if (doc == null)
            {
                return false;
            }

            Reset();
            Document = doc;
            return true;
        }

        /// <summary>
        /// Check whether can retrieve export ViewSheetSet options from Revit document
        /// </summary>
        /// <returns>
        /// Whether can retrieve export ViewSheetSet options from the Revit document
        /// </returns>
        public bool CanRetrieveOptions()
        {
            // True if any one of the three schemas has a valid entity on ProjectInformation.
            return CanRetrieveOptions(ExportOptionSchemaLegacy) ||
                     CanRetrieveOptions(ExportOptionSchema) ||
                     CanRetrieveOptions(Export64BitIdSchema);
        }

        /// <summary>
        /// Whether the ExportViewSheetSetManager has loaded an Revit document
        /// </summary>
        public bool IsInitialized => (Document != null);

        /// <summary>
        /// Reset the ExportViewSheetSetManager by clearing current Revit document
        /// </summary>
        public void Reset()
        {
            Document = null;
        }

        /// <summary>
        /// Save the Export ViewSheetSet Ids into Revit document
        /// </summary>
        /// <param name="ids">
        /// The Export ViewSheetSet Ids
        /// </param>
        public void SaveExportViewSheetSetIds( IList<ElementId> ids )
        {
            // remove legacy schema data
            DeleteLegacySchema();

            // After the delete, only the 64-bit entity stays, so later reads take the
            // NewSchemaWith64Bit branch and stamp the current version, 3.0.
            SaveSchema( ids );
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Get the data schema used to retrieve export ViewSheetSet options from Revit DataStorage element
        /// </summary>
        private SchemaDataStatus UseLegacyData
        {
            get
            {
                Entity entityLegacy = GetEntity(ExportOptionSchemaLegacy);
                Entity entityNew = GetEntity(ExportOptionSchema);
                Entity entity64Bit = GetEntity(Export64BitIdSchema);
                // Each entity is null when its schema has no valid entity on ProjectInformation.
                if( entityLegacy == null && entityNew == null && entity64Bit == null )
                {
                    return SchemaDataStatus.NoSchema;
                }

                if (entityNew == null && entity64Bit == null)
                {
                    return SchemaDataStatus.OnlyLegacySchema;
                }

                // The new int-list schema is used alone.
                if (entityLegacy == null && entity64Bit == null)
                {
                    return SchemaDataStatus.NewSchema;
                }
                if (entityLegacy == null && entityNew == null)
                {
                    return SchemaDataStatus.NewSchemaWith64Bit;
                }

                // Check if the new schema has been overwritten by legacy data
                int majorVersionNew = GetIntField(entityNew, ExportViewMajorVersionFieldName);
                int minorVersionNew = GetIntField(entityNew, ExportViewMinorVersionFieldName);

                int majorVersionLegacy = GetIntField(entityLegacy, ExportViewMajorVersionFieldName);
                int minorVersionLegacy = GetIntField(entityLegacy, ExportViewMinorVersionFieldName);
                // When both hold 2.1 but a 64-bit entity is also present, the int-list layout is
                // still chosen.
                if (majorVersionNew == 2 && minorVersionNew == 1 && majorVersionLegacy == 2 && minorVersionLegacy == 1)
                {
                    return SchemaDataStatus.NewSchema;
                }
                return SchemaDataStatus.OverwrittenNewSchema;
            }
        }

        /// <summary>
        /// Delete legacy schema entity
        /// </summary>
        private void DeleteLegacySchema()
        {
            // The 64-bit entity is not removed, so SaveSchema can overwrite it.
            if (GetEntity(ExportOptionSchemaLegacy) != null)
            {
                // remove the entity if exist
                DataStorage.DeleteEntity(ExportOptionSchemaLegacy);
            }

            if (GetEntity(ExportOptionSchema) != null)
            {
                // remove the entity if exist
                DataStorage.DeleteEntity(ExportOptionSchema);
            }
        }

        /// <summary>
        /// Save Export ViewSheetSet Ids and version to the document
        /// </summary>
        /// <param name="ids"></param>
        private void SaveSchema( IList<ElementId> ids )
        {
            // Every field is set before SetEntity. Major and minor always take the current 3 and
            // 0, whatever was read earlier.
            Entity entity = new Entity( Export64BitIdSchema );
            Field field = Export64BitIdSchema.GetField( ExportViewViewSheetSetIdListFieldName);
            entity.Set<IList<ElementId>>( field, ids );
            field = Export64BitIdSchema.GetField( ExportViewMajorVersionFieldName );
            entity.Set<int>( field, MajorVersion );
            field = Export64BitIdSchema.GetField( ExportViewMinorVersionFieldName );
            entity.Set<int>( field, MinorVersion );

            DataStorage.SetEntity( entity );
        }

        /// <summary>
        /// Check whether can retrieve export ViewSheetSet options from Revit DataStorage element
        /// </summary>
        /// <param name="schema">The Schema used</param>
        /// <returns>
        /// Whether can retrieve export ViewSheetSet options from Revit DataStorage element
        /// </returns>
        private bool CanRetrieveOptions(Schema schema)
        {
            if (!IsInitialized)
            {
                return false;
            }

            // Guards the ProjectInformation lookup; the result is false when it yields no Element.
            if (DataStorage is Element element)
            {
                Entity entity = element.GetEntity(schema);
                if (entity != null && entity.IsValid())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Get an Entity with a given Schema
        /// </summary>
        /// <param name="schema">A Schema to get Entity</param>
        /// <returns>
        /// A valid Entity that contains export options.
        /// Null if can not get a valid Entity.
        /// </returns>
        private Entity GetEntity(Schema schema)
        {
            // Also needs the document set, since DataStorage reads Document.ProjectInformation.
            if (!IsInitialized || !CanRetrieveOptions(schema))
            {
                return null;
            }

            Entity entity = DataStorage.GetEntity(schema);
            if (entity == null || !entity.IsValid())
            {
                return null;
            }

            return entity;
        }

        /// <summary>
        /// Get int field with a given Schema and field name
        /// </summary>
        /// <param name="schema">Schema</param>
        /// <param name="fieldName">The field name</param>
        /// <returns>
        /// An int value.
        /// -1 if can't get a valid value from the Schema.
        /// </returns>
        private int GetIntField(Schema schema, string fieldName)
        {
            Entity entity = GetEntity(schema);
            if (entity == null)
            {
                return InvalidIdValue;
            }

            return GetIntField(entity, fieldName);
        }

        /// <summary>
        /// Get int field with a given Entity and field name
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <param name="fieldName">The field name</param>
        /// <returns>
        /// An int value.
        /// -1 if can't get a valid value from the Entity.
        /// </returns>
        private int GetIntField(Entity entity, string fieldName)
        {
            // Any exception, such as a missing field or a type that does not match, becomes -1, so
            // a stored -1 cannot be told apart from a missing field.
            int res;
            try
            {
                res = entity.Get<int>(fieldName);
            }
            catch (Exception)
            {
                res = InvalidIdValue;
            }

            return res;
        }

        private IList<ElementId> GetElementIdArrayField(Schema schema, string fieldName)
        {
            // An empty array comes back when the entity or field is missing, so callers can loop
            // over it without a null check.
            IList<ElementId> res = new ElementId[0];
            Entity entity = GetEntity(schema);
            if (entity == null)
            {
                return res;
            }

            try
            {
                res = entity.Get<IList<ElementId>>(fieldName);
            }
            catch (Exception)
            {
                return res;
            }
            return res;
        }

        private IList<int> GetIntIdArrayField(Schema schema, string fieldName)
        {
            // Same empty fallback as GetElementIdArrayField, but the values are read as int.
            IList<int> res = new int[0];
            Entity entity = GetEntity(schema);
            if (entity == null)
            {
                return res;
            }

            try
            {
                res = entity.Get<IList<int>>(fieldName);
            }
            catch (Exception)
            {
                return res;
            }
            return res;
        }

        #endregion

        #region Properties
        /// <summary>
        /// The Revit DataStorage object to store/retrieve options from
        /// </summary>
        private Element DataStorage => Document.ProjectInformation;

        /// <summary>
        /// The Revit document to store/retrieve options from
        /// </summary>
        private Document Document { get; set; }

        /// <summary>
        /// The GUID of the data schema used before major version is added
        /// </summary>
        private Guid SchemaGuidLegacy => mGuidLegacy;

        /// <summary>
        /// The GUID of the first data schema
        /// </summary>
        private Guid SchemaGuid => mGuid;

        /// <summary>
        /// The GUID of the new data schema with 64 bit ids
        /// </summary>
        private Guid SchemaGuidFor64Bit => mGuidFor64Bit;

        /// <summary>
        /// The data schema used to store/retrieve the major version and minor version and the array of Int64 Ids of the selected ViewSheetSets
        /// </summary>
        private Schema Export64BitIdSchema
        {
            get
            {
                // The lookup comes first so the schema is built only once per session; building a
                // schema with a GUID that is already registered would fail.
                Schema _schema = Schema.Lookup(SchemaGuidFor64Bit);
                if (_schema == null)
                {
                    // if doesn't exist, create one
                    SchemaBuilder _schemaBuilder = new SchemaBuilder(SchemaGuidFor64Bit);
                    _schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                    // Anyone may read the data, but writes are limited to the vendor set below.
                    _schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
                    _schemaBuilder.SetVendorId(ExportViewUtility.VendorId);

                    // need to store 64 bit ids because ElementId.IntegerValue is deprectated and will be removed.
                    _schemaBuilder.AddArrayField(ExportViewViewSheetSetIdListFieldName, typeof(ElementId)).SetDocumentation(ExportViewViewSheetSetInt64IdListFieldDocumentation);
                    _schemaBuilder.AddSimpleField(ExportViewMajorVersionFieldName, typeof(int)).SetDocumentation(ExportViewMajorVersionFieldDocumentation);
                    _schemaBuilder.AddSimpleField(ExportViewMinorVersionFieldName, typeof(int)).SetDocumentation(ExportViewMinorVersionFieldDocumentation);

                    _schemaBuilder.SetSchemaName(ExportViewSheetSetSchemaWith64BitId);
                    _schema = _schemaBuilder.Finish();
                }

                return _schema;
            }
        }

        /// <summary>
        /// The data schema used to store/retrieve the major version and minor version and the array of Ids of the selected ViewSheetSets
        /// </summary>
        private Schema ExportOptionSchema
        {
            get
            {
                Schema _schema = Schema.Lookup(SchemaGuid);
                if (_schema == null)
                {
                    // if doesn't exist, create one
                    SchemaBuilder _schemaBuilder = new SchemaBuilder(SchemaGuid);
                    _schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                    _schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
                    _schemaBuilder.SetVendorId(ExportViewUtility.VendorId);

                    // The fields here are int, not ElementId, and that is why
                    // GetExportViewSheetSetListId converts every value.
                    _schemaBuilder.AddArrayField(ExportViewViewSheetSetIdListFieldName, typeof(int)).SetDocumentation(ExportViewViewSheetSetIdListFieldDocumentation);
                    _schemaBuilder.AddSimpleField(ExportViewMajorVersionFieldName, typeof(int)).SetDocumentation(ExportViewMajorVersionFieldDocumentation);
                    _schemaBuilder.AddSimpleField(ExportViewMinorVersionFieldName, typeof(int)).SetDocumentation(ExportViewMinorVersionFieldDocumentation);

                    _schemaBuilder.SetSchemaName(ExportViewSheetSetSchemaName);
                    _schema = _schemaBuilder.Finish();
                }

                return _schema;
            }
        }

        /// <summary>
        /// The data schema used to store/retrieve export ViewSheetSet option
        /// </summary>
        private Schema ExportOptionSchemaLegacy
        {
            get
            {
                Schema _schema = Schema.Lookup(SchemaGuidLegacy);
                if (_schema == null)
                {
                    // if doesn't exist, create one
                    SchemaBuilder _schemaBuilder = new SchemaBuilder(SchemaGuidLegacy);
                    _schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                    _schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
                    _schemaBuilder.SetVendorId(ExportViewUtility.VendorId);

                    // The legacy layout holds only one sheet set id.
                    _schemaBuilder.AddSimpleField(ExportViewViewSheetSetIdFieldName, typeof(int)).SetDocumentation(ExportViewViewSheetSetIdFieldDocumentation);
                    _schemaBuilder.AddSimpleField(ExportViewMajorVersionFieldName, typeof(int)).SetDocumentation(ExportViewMajorVersionFieldDocumentation);
                    _schemaBuilder.AddSimpleField(ExportViewMinorVersionFieldName, typeof(int)).SetDocumentation(ExportViewMinorVersionFieldDocumentation);

                    _schemaBuilder.SetSchemaName(ExportViewSheetSetSchemaNameLegacy);
                    _schema = _schemaBuilder.Finish();
                }

                return _schema;
            }
        }

        private string ExportViewMajorVersionFieldDocumentation
        {
            get { return "An int field to get the major version of Views for A360"; }
        }

        private string ExportViewMinorVersionFieldDocumentation
        {
            get { return "An int field to get the minor version of Views for A360"; }
        }

        private string ExportViewSheetSetSchemaNameLegacy
        {
            get { return "ExportViewSheetSetSchema"; }
        }

        private string ExportViewSheetSetSchemaName
        {
            get { return "ExportViewSheetSetListSchema"; }
        }

        private string ExportViewSheetSetSchemaWith64BitId
        {
            get { return "ExportViewSheetSetListSchemaWith64BitId"; }
        }

        private string ExportViewMajorVersionFieldName
        {
            get { return "ExportViewMajorVersionField"; }
        }

        private string ExportViewMinorVersionFieldName
        {
            get { return "ExportViewMinorVersionField"; }
        }

        private int MajorVersion
        {
            get { return majorVersion; }
        }

        private int MinorVersion
        {
            get { return minorVersion; }
        }

        private string ExportViewViewSheetSetIdFieldName
        {
            get { return "ExportViewViewSheetSetId"; }
        }

        private string ExportViewViewSheetSetIdListFieldName
        {
            get { return "ExportViewViewSheetSetIdList"; }
        }

        private string ExportViewViewSheetSetIdFieldDocumentation
        {
            get { return "An int field to retrieve the ViewSheetSet ID for Views for A360"; }
        }
        private string ExportViewViewSheetSetIdListFieldDocumentation
        {
            get { return "An int array field to retrieve the selected ViewSheetSet ID list to extract Views for A360"; }
        }
        private string ExportViewViewSheetSetInt64IdListFieldDocumentation
        {
            get { return "An Int64 array field to retrieve the selected ViewSheetSet ID list to extract Views for A360"; }
        }
        #endregion

        #region Variables
        /// <summary>
        /// These values are produced only by UseLegacyData, which chooses how to read the sheet-set
        /// ids.
        /// </summary>
        private enum SchemaDataStatus
        {
            NoSchema,
            OnlyLegacySchema,
            NewSchema,
            OverwrittenNewSchema,
            NewSchemaWith64Bit
        }

        /// <summary>
        /// Used as the "missing" value both for ids and for version numbers.
        /// </summary>
        private const int InvalidIdValue = -1;

        private static ExportViewSheetSetManager mInstance = null;

        // GUIDs
        private static readonly Guid mGuidLegacy = new Guid("{2C118BD4-CD5B-49CF-8124-56A5DC65DED7}");
        private static readonly Guid mGuid = new Guid("{57C66E83-4651-496B-AEBB-69D085752C1B}");
        private static readonly Guid mGuidFor64Bit = new Guid("{263EC7DD-6811-425F-9844-FA0F43563546}");
        /// <summary>
        /// Written into every entity that SaveSchema creates.
        /// </summary>
        public static readonly int majorVersion = 3;
        public static readonly int minorVersion = 0;
        #endregion
    }

}
