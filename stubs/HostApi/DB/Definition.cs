// Stand-in for the CAD host's data-model API: Definition, a parameter's name.
namespace Autodesk.Revit.DB
{
    public class Definition
    {
        public Definition(string name) => Name = name;

        public string Name { get; }
    }
}
