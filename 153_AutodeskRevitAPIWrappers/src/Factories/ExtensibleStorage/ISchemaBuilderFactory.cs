/*
 * Starts a schema builder from a GUID; the builder's setters and Finish then complete the schema.
 */
using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage;
using System;

namespace Autodesk.Revit.API.Wrappers.Factories.ExtensibleStorage
{
    public interface ISchemaBuilderFactory
    {
        ISchemaBuilder Create(Guid guid);
    }
}
