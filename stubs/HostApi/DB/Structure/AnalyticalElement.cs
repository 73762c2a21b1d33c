// Stand-in for the CAD host's data-model API: AnalyticalElement, the base of analytical members and panels, with its local axes.
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalElement : Element
    {
        /// <summary>The element's local coordinate system; the global one unless the model sets another.</summary>
        public Transform LocalTransform { get; set; } = Transform.Identity;

        public Transform GetTransform() => LocalTransform;

        public void SetTransform(Transform transform) => LocalTransform = transform;

        public AnalyticalStructuralRole StructuralRole { get; set; } = AnalyticalStructuralRole.StructuralRoleUnassigned;

        public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;

        internal static Category AnalyticalCategory(BuiltInCategory category) => new Category(new ElementId(category), category.ToString());

        /// <summary>A reference to the selected part of the element's geometry.</summary>
        public Reference GetReference(AnalyticalModelSelector selector) => new Reference(this, selector?.Curve);
    }
}
