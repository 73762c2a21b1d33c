// Stand-in for the CAD host's data-model API: BoundaryConditions, a support condition on a host element.
namespace Autodesk.Revit.DB.Structure
{
    public class BoundaryConditions : Element
    {
        public ElementId HostElementId { get; set; } = ElementId.InvalidElementId;
    }
}
