// Stand-in for the IFC exporter library: IFCExportType, the IFC types an element is exported as (the ones named by callers).
namespace Revit.IFC.Common.Enums
{
    public enum IFCExportType
    {
        DontExport, IfcBeamType, IfcColumnType, IfcMemberType
    }
}
