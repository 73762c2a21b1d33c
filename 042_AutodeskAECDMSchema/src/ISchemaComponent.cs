/*
 * Contract for a parsed schema: its type id plus named properties to merge and look up.
 */
using System.Collections.Generic;

namespace Autodesk.AECDM.Schema
{
	public interface ISchemaComponent
	{
		void SetProperties(Dictionary<string, SchemaProperty> properties);
		Dictionary<string, SchemaProperty> GetProperties();
		SchemaProperty GetProperty(string id);
		string GetTypeId();
	}
}
