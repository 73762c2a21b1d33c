// Stand-in for the CAD host's data-model API: DuctSystemType, the kinds of duct system.
namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctSystemType
    {
        Undefined,
        SupplyAir,
        ReturnAir,
        ExhaustAir,
        OtherAir,
        Other
    }
}
