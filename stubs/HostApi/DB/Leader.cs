// Stand-in for the CAD host's data-model API: Leader, a leader line of a text note.
namespace Autodesk.Revit.DB
{
    public class Leader : APIObject
    {
        public XYZ Anchor { get; set; }

        public XYZ Elbow { get; set; }

        public XYZ End { get; set; }

        public LeaderShape LeaderShape { get; set; }
    }
}
