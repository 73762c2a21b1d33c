// Stand-in for the CAD host's data-model API: PipeSystemType, the kinds of pipe system.
namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeSystemType
    {
        Undefined,
        SupplyHydronic,
        ReturnHydronic,
        HydronicSupply,
        HydronicReturn,
        Sanitary,
        Vent,
        DomesticHotWater,
        DomesticColdWater,
        OtherPipe,
        FireProtectWet,
        FireProtectDry,
        FireProtectPreaction,
        FireProtectOther,
        Other
    }
}
