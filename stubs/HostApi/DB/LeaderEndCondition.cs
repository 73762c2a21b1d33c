// Stand-in for the CAD host's data-model API: LeaderEndCondition, how a tag's leader ends.
namespace Autodesk.Revit.DB
{
    public enum LeaderEndCondition
    {
        Attached,
        Free
    }
}
