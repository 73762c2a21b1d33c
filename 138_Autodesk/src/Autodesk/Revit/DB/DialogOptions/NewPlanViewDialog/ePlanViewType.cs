/*
 * Internal enum naming four plan view kinds, implicitly numbered 0 to 3.
 */
namespace Autodesk.Revit.DB.DialogOptions.NewPlanViewDialog
{
    internal enum ePlanViewType 
    {
        eFloorPlan,
        eStructuralPlan,
        eRCPPlan,
        eAreaPlan,
    }
}
