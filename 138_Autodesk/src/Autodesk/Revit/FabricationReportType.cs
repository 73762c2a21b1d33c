/*
 * Fabrication report and print kinds, explicitly numbered 0 to 16 with no gaps.
 */
namespace Autodesk.Revit
{
    internal enum FabricationReportType
    {
        /// <summary>
        /// Being 0, Unknown is what a default-initialized value of this enum holds.
        /// </summary>
        Unknown = 0,
        NestPrint = 1,
        ItemReportPrint = 2,
        PartLabelPrint = 3,
        NestReportPrint = 4,
        PartReportPrint = 5,
        MachineUseReportPrint = 6,
        OversizedLabelPrint = 7,
        ItemLabelPrint = 8,
        ItemWorksheetPrint = 9,
        NestLabelPrint = 10,
        DecoilerLabelPrint = 11,
        AirturnLabelPrint = 12,
        PartWorksheetPrint = 13,
        AncillaryReportPrint = 14,
        DrawableWorksheetPrint = 15,
        LinearNestReportPrint = 16,
    }
}
