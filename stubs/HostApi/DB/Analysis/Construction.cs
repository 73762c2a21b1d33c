// Stand-in for the CAD host's data-model API: Construction, a named construction (layers and thermal values) of a building part.
namespace Autodesk.Revit.DB.Analysis
{
    public class Construction : APIObject
    {
        public Construction(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }

        public string Name { get; }
    }
}
