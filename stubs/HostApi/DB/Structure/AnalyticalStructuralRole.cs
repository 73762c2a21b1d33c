// Stand-in for the CAD host's data-model API: AnalyticalStructuralRole, what an analytical element carries in the structure.
namespace Autodesk.Revit.DB.Structure
{
    public enum AnalyticalStructuralRole
    {
        StructuralRoleUnassigned,
        StructuralRoleBeam,
        StructuralRoleColumn,
        StructuralRoleMember,
        StructuralRoleFloor,
        StructuralRoleWall,
        StructuralRoleFoundation,
        StructuralRoleNonStructural
    }
}
