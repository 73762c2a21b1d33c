// Stand-in for the CAD host's data-model API: WorksetKindFilter, worksets of one kind.
namespace Autodesk.Revit.DB
{
    public class WorksetKindFilter : APIObject
    {
        public WorksetKindFilter(WorksetKind worksetKind) => WorksetKind = worksetKind;

        public WorksetKind WorksetKind { get; }
    }
}
