// Stand-in for the CAD host's data-model API: Workset, a named part of a workshared model.
namespace Autodesk.Revit.DB
{
    public class Workset : APIObject
    {
        public Workset(WorksetId id, string name)
        {
            Id = id;
            Name = name;
        }

        public WorksetId Id { get; }

        public string Name { get; }

        public WorksetKind Kind { get; set; } = WorksetKind.UserWorkset;
    }
}
