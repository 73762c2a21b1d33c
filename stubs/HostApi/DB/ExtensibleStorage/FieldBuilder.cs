// Stand-in for the CAD host's extensible storage: FieldBuilder, the field being added to a schema.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class FieldBuilder : APIObject
    {
        internal FieldBuilder(Field field) => Field = field;

        internal Field Field { get; }

        public FieldBuilder SetDocumentation(string documentation) => this;
    }
}
