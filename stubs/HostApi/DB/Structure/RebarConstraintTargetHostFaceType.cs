// Stand-in for the CAD host's data-model API: RebarConstraintTargetHostFaceType, the host face a constraint targets.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarConstraintTargetHostFaceType
    {
        FaceWithTagId = 0,
        Top = 1,
        Bottom = 2,
        End0 = 3,
        End1 = 4,
        Side0 = 5,
        Side1 = 6,
    }
}
