/*
 * Reads and writes three string fields (geometry JSON, alignment GUID, stationing units) in one
 * extensible-storage entity on an alignment element. GetSchema finds the schema by its fixed GUID
 * and builds it only when it is not yet registered. Get and Set both go through GetSchema, so the
 * schema GUID and field names must stay as they are for stored data to be read back. Each setter
 * writes one field and then stores the whole entity again.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB.Infrastructure
{
    /// <summary>
    /// The alignment data stored on its element: the geometry engine's JSON, the alignment GUID and
    /// the stationing units the geometry was last written in.
    /// </summary>
    internal static class AlignmentSchema
    {
        private static readonly Guid SchemaGuid = new Guid("8d6b1c52-4f0e-4a7b-9c3d-2e5f7a1b9c40");
        private const string JsonField = "JSON";
        private const string GuidField = "GUID";
        private const string UnitsField = "GeometryStationingUnits";

        private static Schema GetSchema()
        {
            // Once the schema is registered in the session, Lookup returns it, so the builder
            // below runs at most once and later calls reuse the schema.
            Schema schema = Schema.Lookup(SchemaGuid);
            if (schema != null)
                return schema;
            var builder = new SchemaBuilder(SchemaGuid);
            builder.SetSchemaName("AlignmentData");
            builder.AddSimpleField(JsonField, typeof(string));
            builder.AddSimpleField(GuidField, typeof(string));
            builder.AddSimpleField(UnitsField, typeof(string));
            return builder.Finish();
        }

        private static string Get(Element element, string field)
        {
            Entity entity = element?.GetEntity(GetSchema());
            // A null element, or an element that has never been written to, gives null instead of
            // an exception.
            return entity == null || !entity.IsValid() ? null : entity.Get<string>(field);
        }

        private static void Set(Element element, string field, string value)
        {
            Schema schema = GetSchema();
            Entity entity = element.GetEntity(schema);
            // The first write on an element starts a new entity instead of failing.
            if (entity == null || !entity.IsValid())
                entity = new Entity(schema);
            // Writing one field keeps the other two, because the existing entity is updated and
            // written back whole.
            entity.Set(field, value);
            element.SetEntity(entity);
        }

        internal static string GetJSON(Element element) => Get(element, JsonField);
        internal static void SetJSON(Element element, string json) => Set(element, JsonField, json);
        internal static string GetGUID(Element element) => Get(element, GuidField);
        internal static void SetGUID(Element element, string guid) => Set(element, GuidField, guid);
        internal static string GetGeometryStationingUnits(Element element) => Get(element, UnitsField);
        internal static void SetGeometryStationingUnits(Element element, string units) => Set(element, UnitsField, units);
    }
}
