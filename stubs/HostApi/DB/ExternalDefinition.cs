// Stand-in for the CAD host's data-model API: ExternalDefinition, a shared parameter's definition from a definition file.
namespace Autodesk.Revit.DB
{
    public class ExternalDefinition : Definition
    {
        public ExternalDefinition(string name, System.Guid guid) : base(name) => GUID = guid;

        public System.Guid GUID { get; }
    }
}
