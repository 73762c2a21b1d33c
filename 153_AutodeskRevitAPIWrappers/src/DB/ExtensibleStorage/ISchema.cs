/*
 * Gives a schema's GUID and finds one of its fields by name, the form of field that IEntity.Get
 * takes.
 */
using System;

namespace Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage
{
    public interface ISchema
        : IRevitAdapter
    {
        IField GetField(string name);

        Guid GUID
        {
            get;
        }
    }
}
