// Stand-in for the CAD host's data-model API: IFCVersion, the IFC schema versions an export writes.
namespace Autodesk.Revit.DB
{
    public enum IFCVersion
    {
        Default,
        IFC2x2,
        IFC2x3,
        IFCCOBIE,
        IFCBCA,
        IFC2x3CV2,
        IFC4,
        IFC4RV,
        IFC4DTV,
        IFC2x3FM,
        IFC2x3BFM,
        IFC4x3
    }
}
