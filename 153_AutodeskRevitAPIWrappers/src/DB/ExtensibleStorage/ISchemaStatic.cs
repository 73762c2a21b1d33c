/*
 * Finds a schema by GUID, the same kind of value ISchema.GUID exposes.
 */
using System;
namespace Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage
{
    public interface ISchemaStatic
    {
        ISchema Lookup(Guid schemaId);
    }
}
