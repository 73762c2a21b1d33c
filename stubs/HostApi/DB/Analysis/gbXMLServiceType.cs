// Stand-in for the CAD host's data-model API: gbXMLServiceType, the building's heating and cooling service.
namespace Autodesk.Revit.DB.Analysis
{
    public enum gbXMLServiceType
    {
        CentralHeatingRadiators,
        CentralHeatingConvectors,
        CentralHeatingRadiantFloor,
        CentralHeatingHotAir,
        OtherRoomHeater,
        RadiantHeaterFlue,
        RadiantHeaterNoFlue,
        RadiantHeaterMultiburner,
        ForcedConvectionHeaterFlue,
        ForcedConvectionHeaterNoFlue,
        VAVSingleDuct,
        VAVDualDuct,
        VAVIndoorPackagedCabinet,
        VAVTerminalReheat,
        FanCoilSystem,
        InductionSystem,
        ConstantVolumeFixedOA,
        ConstantVolumeVariableOA,
        ConstantVolumeTerminalReheat,
        MultizoneHotDeckColdDeck,
        ConstantVolumeDualDuct,
        RadiantCooledCeilings,
        ActiveChilledBeams,
        WaterLoopHeatPump,
        VariableRefrigerantFlow,
        SplitSystemsWithNaturalVentilation,
        SplitSystemsWithMechanicalVentilation,
        SplitSystemsWithMechanicalVentilationWithCooling
    }
}
