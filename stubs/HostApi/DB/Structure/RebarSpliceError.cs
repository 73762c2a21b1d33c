// Stand-in for the CAD host's data-model API: RebarSpliceError, why a rebar set can't be spliced.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarSpliceError
    {
        NoError,
        NotShapeDriven,
        SplicePlaneMissesBar,
        NoSpliceType
    }
}
