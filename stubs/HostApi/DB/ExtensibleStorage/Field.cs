// Stand-in for the CAD host's extensible storage: Field, one named and typed value (simple, array or map) of a schema.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field : APIObject
    {
        internal Field(string fieldName, Type valueType, ContainerType containerType = ContainerType.Simple, Type keyType = null)
        {
            FieldName = fieldName;
            ValueType = valueType;
            ContainerType = containerType;
            KeyType = keyType;
        }

        public string FieldName { get; }

        /// <summary>The type of the field's values (an array's or a map's element type).</summary>
        public Type ValueType { get; }

        public Type KeyType { get; }

        public ContainerType ContainerType { get; }

        /// <summary>The schema of the entities the field holds; empty for other values.</summary>
        public Guid SubSchemaGUID { get; internal set; }

        /// <summary>The spec of the field's numbers, whose values are kept in internal units.</summary>
        public ForgeTypeId Spec { get; internal set; }

        /// <summary>Whether a value in the unit can be stored: the field has a measurable spec and the id names a unit.</summary>
        public bool CompatibleUnit(ForgeTypeId unit) => Spec != null && !Spec.Empty() && unit != null && unit.TypeId.StartsWith("autodesk.unit.unit:");

        public Schema Schema { get; internal set; }

        /// <summary>The type a value of the field is read and written as.</summary>
        internal Type StoredType => ContainerType switch
        {
            ContainerType.Array => typeof(IList<>).MakeGenericType(ValueType),
            ContainerType.Map => typeof(IDictionary<,>).MakeGenericType(KeyType, ValueType),
            _ => ValueType
        };
    }
}
