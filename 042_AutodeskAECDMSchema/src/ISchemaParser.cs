/*
 * Turns a type id into a schema component and checks a value against that type's rules.
 */
using Autodesk.AECDM.Schema.SchemaRepository;
namespace Autodesk.AECDM.Schema
{
    public interface ISchemaParser
    {
        ISchemaComponent ParseSchema(string typeId);
        ValueValidationResult ValidateSchemaValue<T>(string typeId, T value);
    }
}
