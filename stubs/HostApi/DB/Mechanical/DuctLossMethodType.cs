// Stand-in for the CAD host's data-model API: DuctLossMethodType, how a duct fitting's loss is given.
namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctLossMethodType
    {
        None,
        KFactor,
        SpecificLoss
    }
}
