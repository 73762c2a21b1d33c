/*
 * Source of schema JSON strings by type id, plus custom parameter schemas, value ranges and value
 * validation for those type ids.
 */
using System.Collections.Generic;

namespace Autodesk.AECDM.Schema.SchemaRepository
{
    public interface ISchemaRepository
	{
		string GetSchema(string typeId);
        HashSet<string> GetKeys();
        ISet<RevitCustomParameterSchema> CustomSchemaRepo { get; }

        void AddCustomParamSchemas(HashSet<RevitCustomParameterSchema> customParamSchemas);

        ParameterValueRange GetParameterValueRange(string typeId);
        ValueValidationResult ValidateValue<T>(string typId, T value);
	}
}
