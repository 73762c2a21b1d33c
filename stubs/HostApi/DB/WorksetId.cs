// Stand-in for the CAD host's data-model API: WorksetId, the id of a workset.
namespace Autodesk.Revit.DB
{
    public class WorksetId : APIObject
    {
        public WorksetId(int id) => IntegerValue = id;

        public static WorksetId InvalidWorksetId => new WorksetId(-1);

        public int IntegerValue { get; }

        public override bool Equals(object obj) => obj is WorksetId other && other.IntegerValue == IntegerValue;

        public override int GetHashCode() => IntegerValue;
    }
}
