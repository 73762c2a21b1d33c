// Stand-in for the CAD host's data-model API: PlanViewPlane, the planes of a plan view's range.
namespace Autodesk.Revit.DB
{
    public enum PlanViewPlane
    {
        TopClipPlane,
        CutPlane,
        BottomClipPlane,
        UnderlayBottom,
        ViewDepthPlane
    }
}
