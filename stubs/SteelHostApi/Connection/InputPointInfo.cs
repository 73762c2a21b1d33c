// Stand-in for the steel host's connection API: a point a connection type asks the user to pick, and where it must lie.
namespace Autodesk.AdvanceSteel.Connection
{
    public class InputPointInfo
    {
        public string PointSelectionText { get; set; } = "";

        public InputPointRestriction InputPointRestriction { get; set; } = new InputPointRestriction();
    }
}
