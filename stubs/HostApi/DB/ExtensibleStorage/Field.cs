// Stand-in for the CAD host's extensible storage: Field, one named and typed value of a schema.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field : APIObject
    {
        internal Field(string fieldName, Type valueType)
        {
            FieldName = fieldName;
            ValueType = valueType;
        }

        public string FieldName { get; }

        public Type ValueType { get; }
    }
}
