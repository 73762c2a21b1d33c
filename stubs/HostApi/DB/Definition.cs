// Stand-in for the CAD host's data-model API: Definition, a parameter's name.
namespace Autodesk.Revit.DB
{
    public class Definition
    {
        public Definition(string name) => Name = name;

        public string Name { get; }
    }

    /// <summary>The definition of a built-in or project parameter.</summary>
    public class InternalDefinition : Definition
    {
        public InternalDefinition(string name, BuiltInParameter builtInParameter) : base(name) => BuiltInParameter = builtInParameter;

        public BuiltInParameter BuiltInParameter { get; }
    }
}
