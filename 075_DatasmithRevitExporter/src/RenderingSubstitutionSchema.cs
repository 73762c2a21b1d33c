using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace DatasmithRevitExporter
{
	/// <summary>The extensible-storage schema that keeps a family type's substitution: one Guid field, "Guid".</summary>
	public static class RenderingSubstitutionSchema
	{
		private static readonly Guid SchemaGuid = new Guid("{6A3C2F1E-5B7D-4E8A-9C21-0F4B6D8E2A17}");

		public static Schema GetSchema()
		{
			Schema schema = Schema.Lookup(SchemaGuid);
			if (schema != null)
			{
				return schema;
			}

			var schemaBuilder = new SchemaBuilder(SchemaGuid);
			schemaBuilder.SetSchemaName("RenderingSubstitution");
			schemaBuilder.AddSimpleField("Guid", typeof(Guid));
			return schemaBuilder.Finish();
		}
	}
}
