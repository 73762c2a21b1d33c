// Stand-in for the CAD host's data-model API: PipeLossMethodType, how a pipe fitting's loss is given.
namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeLossMethodType
    {
        None,
        KFactor,
        SpecificLoss
    }
}
