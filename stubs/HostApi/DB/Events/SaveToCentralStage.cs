// Stand-in for the CAD host's data-model API: SaveToCentralStage, the stages of a save to a cloud central model at which add-ins are called.
namespace Autodesk.Revit.DB.Events
{
    public enum SaveToCentralStage
    {
        PreTransferredToCloud = 0,
        PostModelUpToDateStatusUpdate = 1
    }
}
