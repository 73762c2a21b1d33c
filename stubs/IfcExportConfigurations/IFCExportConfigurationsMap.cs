// Stand-in for the IFC exporter's configuration library: IFCExportConfigurationsMap, the configurations by name, saved in the document's extensible storage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Revit.IFC.Export.Utility
{
    public class IFCExportConfigurationsMap : Dictionary<string, IFCExportConfiguration>
    {
        private static readonly Guid s_schemaId = new Guid("2f6b8c1e-7a4d-4e95-b3c0-9d1e5a7f2c48");
        private const string ConfigurationField = "Configuration";

        private readonly Document m_document;

        public IFCExportConfigurationsMap(Document document) => m_document = document;

        /// <summary>A copy whose configurations are copies too.</summary>
        public IFCExportConfigurationsMap(IFCExportConfigurationsMap other) : base(other.ToDictionary(p => p.Key, p => p.Value?.Clone()))
        {
            m_document = other.m_document;
        }

        /// <summary>The schema of a saved configuration: one JSON text field.</summary>
        private static Schema GetSchema()
        {
            Schema schema = Schema.Lookup(s_schemaId);
            if (schema != null)
                return schema;
            var builder = new SchemaBuilder(s_schemaId);
            builder.SetSchemaName("IFCExportConfiguration");
            builder.AddSimpleField(ConfigurationField, typeof(string));
            return builder.Finish();
        }

        private IEnumerable<(DataStorage Storage, IFCExportConfiguration Configuration)> ReadSaved()
        {
            Schema schema = GetSchema();
            foreach (DataStorage storage in new FilteredElementCollector(m_document).OfClass(typeof(DataStorage)).Cast<DataStorage>())
            {
                Entity entity = storage.GetEntity(schema);
                if (entity != null && entity.IsValid())
                    yield return (storage, JsonSerializer.Deserialize<IFCExportConfiguration>(entity.Get<string>(ConfigurationField)));
            }
        }

        /// <summary>Adds the configurations saved in the document (all of them, or only those <paramref name="names"/> lists).</summary>
        public void AddSavedConfigurations(ICollection<string> names)
        {
            foreach (var (_, configuration) in ReadSaved())
            {
                if (configuration?.Name != null && (names == null || names.Contains(configuration.Name)))
                    this[configuration.Name] = configuration;
            }
        }

        /// <summary>
        /// Saves this map's configurations (not the built-in or in-session ones) in the document, in its open transaction;
        /// saved configurations that <paramref name="original"/> had and this map no longer has are deleted. With
        /// <paramref name="onlyChanged"/> a configuration equal to the original's of the same name is not written again.
        /// </summary>
        public void WriteSavedConfigurations(IFCExportConfigurationsMap original, bool onlyChanged)
        {
            Schema schema = GetSchema();
            Dictionary<string, DataStorage> saved = ReadSaved().Where(s => s.Configuration?.Name != null)
                .GroupBy(s => s.Configuration.Name).ToDictionary(g => g.Key, g => g.First().Storage);
            foreach (string removed in (original?.Keys ?? Enumerable.Empty<string>()).Where(n => !ContainsKey(n) && saved.ContainsKey(n)).ToList())
                m_document.Delete(saved[removed].Id);
            foreach (IFCExportConfiguration configuration in Values.Where(c => c != null && !c.IsBuiltIn && !c.IsInSession))
            {
                string json = JsonSerializer.Serialize(configuration);
                if (onlyChanged && original != null && original.TryGetValue(configuration.Name, out IFCExportConfiguration before)
                    && before != null && JsonSerializer.Serialize(before) == json && saved.ContainsKey(configuration.Name))
                    continue;
                DataStorage storage = saved.TryGetValue(configuration.Name, out DataStorage existing) ? existing : DataStorage.Create(m_document);
                var entity = new Entity(schema);
                entity.Set(ConfigurationField, json);
                storage.SetEntity(entity);
            }
        }
    }
}
