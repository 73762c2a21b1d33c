/*
 * Keeps two JSON template strings in a static in-memory cache and copies them to and from a Revit
 * extensible storage entity. The cache starts with serialized default templates and an empty
 * user-defined value, and callers read and change it through the get and set methods.
 * ReadfromStorage overwrites the cache from the first DataStorage element holding a valid entity
 * of the schema. WriteToStorage pushes the cache into a DataStorage element, creating the element
 * and the schema when they are missing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Newtonsoft.Json;

namespace ResultsExplorer.Wpf
{
    public class HostInteropTemplatesStorageHelper
    {
        #region Constants
        /// <summary>
        /// Revit keys the schema by this GUID; once a schema is built its fields cannot change, so
        /// a different layout needs a new GUID.
        /// </summary>
        private static readonly Guid SchemaGuid = new("{7D120BCC-0919-4464-9FBE-4D4F8D7A5CC5}");
        #endregion

        #region Cached Parameters
        /// <summary>
        /// Keyed by the StorageFields names and filled during static initialization, which is when
        /// GetDefaultTemplates runs.
        /// </summary>
        private static readonly Dictionary<string, string> fieldValues = new()
        {
            { StorageFields.DefaultTemplates.ToString(), GetDefaultTemplates() },
            { StorageFields.UserDefinedTemplates.ToString(), "" },
        };
        #endregion
        /// <summary>
        /// Gets the cached value of the field, or an empty list if it is not cached
        /// </summary>
        /// <param name="field"></param>
        public static string GetStorageField(StorageFields field)
        {
            // A field without a cache entry reads as an empty JSON array instead of throwing.
            if (!fieldValues.TryGetValue(field.ToString(), out string value)) return "[]";
            return value;
        }

        /// <summary>
        /// Sets the field value in the cache
        /// </summary>
        /// <param name="field"></param>
        /// <param name="value"></param>
        public static void SetStorageField(StorageFields field, string value)
        {
            fieldValues[field.ToString()] = value;
        }

        public static void ReadfromStorage(Document document)
        {
            Entity entity = GetResultsExplorerTemplatesEntity(document);
            if (entity != null && entity.IsValid())
            {
                try
                {
                    // Every StorageFields value is read by name, so each must exist as a string
                    // field of the schema.
                    foreach (StorageFields field in Enum.GetValues<StorageFields>())
                    {
                        string key = field.ToString();
                        fieldValues[key] = entity.Get<string>(key);
                    }
                    return;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            // Reached when no valid entity exists: user templates are cleared while the default
            // templates already cached stay as they are.
            SetStorageField(StorageFields.UserDefinedTemplates, "");
        }
        public static void WriteToStorage(Document document)
        {
            if (document == null) return;
            //get schema
            Schema schema = GetSchema();
            try
            {
                // get data storage, if exits, update from cached field entities; if not create it.	
                var dataStorage = GetResultsExplorerTemplatesDataStorage(document, schema) ?? CreateDataStorage(document, schema);
                // An existing entity is updated in place; otherwise a fresh one of the schema is
                // filled.
                var entity = dataStorage.GetEntity(schema) ?? new Entity(schema);
                foreach (StorageFields field in Enum.GetValues<StorageFields>())
                {
                    string resultsPath = field.ToString();
                    // The indexer throws when a field has no cache entry, so every StorageFields
                    // value needs one before writing.
                    entity.Set(resultsPath, fieldValues[resultsPath]);
                }

                dataStorage.SetEntity(entity);

            }
            catch (Exception)
            {
                throw;
            }
        }

        private static DataStorage CreateDataStorage(Document document, Schema schema)
        {
            DataStorage dataStorage = null;
            dataStorage = DataStorage.Create(document);
            // The element is named after the schema, and the empty entity marks it as carrying
            // this schema so the storage filter can find it later.
            dataStorage.Name = schema.SchemaName;
            Entity entity = new Entity(schema);
            dataStorage.SetEntity(entity);
            return dataStorage;
        }
        private static DataStorage GetResultsExplorerTemplatesDataStorage(Document document, Schema schema)
        {
            if (document == null || schema == null) return null;
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.OfClass(typeof(DataStorage));
            // Only the first DataStorage carrying this schema is used; any others are ignored.
            return collector.WherePasses(new ExtensibleStorageFilter(schema.GUID)).OfType<DataStorage>().FirstOrDefault();
        }

        private static Entity GetResultsExplorerTemplatesEntity(Document document)
        {
            Schema schema = GetSchema();
            FilteredElementCollector Collector = new FilteredElementCollector(document);
            FilteredElementCollector dataStorage = Collector.OfClass(typeof(DataStorage));
            foreach (DataStorage item in dataStorage)
            {
                Entity entity = item.GetEntity(schema);
                // GetEntity gives an invalid entity for elements without the schema, so the first
                // valid one wins.
                if (entity.IsValid()) return entity;
            }
            return null;
        }
        private static Schema GetSchema()
        {
            // Look up the schema in case it already got added
            Schema schema = Schema.Lookup(SchemaGuid);

            // Lookup also finds a schema that came in with an opened document; otherwise it is
            // built here with two string fields.
            if (schema != null) return schema;

            // Create the schema
            SchemaBuilder builder = new SchemaBuilder(SchemaGuid);
            builder.SetSchemaName("ResultsManagerExplorerTemplatesSchema");
            builder.AddSimpleField(StorageFields.DefaultTemplates.ToString(), typeof(string));
            builder.AddSimpleField(StorageFields.UserDefinedTemplates.ToString(), typeof(string));
            schema = builder.Finish();
            return schema;
        }

        /// <summary>
        /// Builds two fixed templates, each with one result setting and SelectBy set to All, and
        /// serializes them with Json.NET into a JSON array string.
        /// </summary>
        private static string GetDefaultTemplates()
        {
            var template = new Template
            {
                Name = "Reaction MY - default template",
                Id = "Default Template - 1",
                Settings = new List<ResultTypeSettingsTemplate>(),
                SelectBy = new string[] { "All" }
            }; template.Settings.Add(

                new ResultTypeSettingsTemplate() { ResultTypeName = "#### Reactions/Moments/Reaction MY", DisplayStyle = "Vector moments", Enlarge = false, Reduce = false, Normalize = false, Labels = false, Text = false, ColorMin = ""
                    , ColorMax = "", Transparency = 50 }
                );
            var template2 = new Template
            {
                Name = "Moments MY - default template",
                Id = "Default Template - 2",
                Settings = new List<ResultTypeSettingsTemplate>(),
                SelectBy = new string[] { "All" }
            }; template2.Settings.Add(

                new ResultTypeSettingsTemplate() { ResultTypeName = "#### Member Diagrams/Moments/Moments My", DisplayStyle = "Diagram moments", Enlarge = false, Reduce = false, Normalize = false, Labels = false, Text = false, ColorMin = ""
                , ColorMax = "", Transparency = 75 }
            );
            var templates = new Template[] { template, template2 };
            return JsonConvert.SerializeObject(templates);
        }
    }
}
