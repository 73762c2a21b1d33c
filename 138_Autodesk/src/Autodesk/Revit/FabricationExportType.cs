/*
 * Three export kinds with explicit, non-consecutive values 0, 4 and 6.
 */
namespace Autodesk.Revit
{
    internal enum FabricationExportType
    {
        Item = 0,
        Ancillary = 4,
        LinearNest = 6,
    }
}
