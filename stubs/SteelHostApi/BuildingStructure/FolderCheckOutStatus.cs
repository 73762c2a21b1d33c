// Stand-in for the steel host's managed API: a folder's state in a shared database.
namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public enum FolderCheckOutStatus
    {
        kNotConnected,
        kCheckedIn,
        kPartiallyCheckedOut,
        kCheckedOut
    }
}
