// Stand-in for the CAD host's extensible storage: FieldBuilder, the field being added to a schema.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class FieldBuilder : APIObject
    {
        internal FieldBuilder(Field field) => Field = field;

        internal Field Field { get; }

        public FieldBuilder SetDocumentation(string documentation) => this;

        public FieldBuilder SetSubSchemaGUID(Guid guid)
        {
            Field.SubSchemaGUID = guid;
            return this;
        }

        public FieldBuilder SetSpec(ForgeTypeId spec)
        {
            Field.Spec = spec;
            return this;
        }
    }
}
