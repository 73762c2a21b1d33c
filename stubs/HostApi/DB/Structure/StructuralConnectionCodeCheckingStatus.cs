// Stand-in for the CAD host's data-model API: StructuralConnectionCodeCheckingStatus, the design-check state shown on a structural connection.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralConnectionCodeCheckingStatus
    {
        NoCheck,
        OK,
        Warning,
        Overdesigned,
        Failed,
        None,
        Error,
        Passed
    }
}
