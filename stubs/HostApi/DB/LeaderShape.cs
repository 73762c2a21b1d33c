// Stand-in for the CAD host's data-model API: LeaderShape, the shape of a leader.
namespace Autodesk.Revit.DB
{
    public enum LeaderShape
    {
        Straight,
        Kinked,
        Arc
    }
}
