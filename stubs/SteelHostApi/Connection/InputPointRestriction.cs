// Stand-in for the steel host's connection API: on which input member a picked point must lie, and how.
namespace Autodesk.AdvanceSteel.Connection
{
    public class InputPointRestriction
    {
        public int InputMemberIndex { get; set; }

        public int RestrictionType { get; set; }
    }
}
