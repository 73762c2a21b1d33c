// Stand-in for the CAD host's data-model API: DetachFromCentralOption, how a workshared model is opened detached.
namespace Autodesk.Revit.DB
{
    public enum DetachFromCentralOption
    {
        DoNotDetach,
        DetachAndPreserveWorksets,
        DetachAndDiscardWorksets,
        ClearTransmittedSaveAsNewCentral
    }
}
