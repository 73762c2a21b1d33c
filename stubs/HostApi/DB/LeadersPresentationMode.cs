// Stand-in for the CAD host's data-model API: LeadersPresentationMode, which of a tag's leaders show.
namespace Autodesk.Revit.DB
{
    public enum LeadersPresentationMode
    {
        ShowAll,
        ShowNone,
        ShowOne,
        ShowSpecificLeaders
    }
}
