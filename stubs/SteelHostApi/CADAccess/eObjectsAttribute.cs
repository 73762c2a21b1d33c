// Stand-in for the steel host's managed API: the ids of object attributes a joint transfers.
namespace Autodesk.AdvanceSteel.CADAccess
{
    public enum eObjectsAttribute
    {
        kNone = 0
    }
}
