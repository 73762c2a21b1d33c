// Stand-in for the CAD host's data-model API: ScheduleFieldId, a field's id within its schedule.
namespace Autodesk.Revit.DB
{
    public class ScheduleFieldId : APIObject
    {
        public ScheduleFieldId(int id) => IntegerValue = id;

        public int IntegerValue { get; }

        public override bool Equals(object obj) => obj is ScheduleFieldId other && other.IntegerValue == IntegerValue;

        public override int GetHashCode() => IntegerValue;

        public override string ToString() => IntegerValue.ToString();
    }
}
