// Stand-in for the CAD host's data-model API: FamilyInstance, an element placed from a family's type.
namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Element
    {
        public MEPModel MEPModel { get; set; }
        public bool Invisible { get; set; }

        /// <summary>The element the instance is hosted by; null when it stands free.</summary>
        public Element Host { get; set; }

        /// <summary>The direction of the instance's hand (along its host wall for a door or window).</summary>
        public XYZ HandOrientation { get; set; } = XYZ.BasisX;

        /// <summary>True when the instance is mirrored across its facing direction.</summary>
        public bool FacingFlipped { get; set; }

        /// <summary>True when the instance is mirrored across its hand direction.</summary>
        public bool HandFlipped { get; set; }

        /// <summary>The stand-in keeps no family geometry, so none is modified.</summary>
        public bool HasModifiedGeometry() => false;

        /// <summary>The profile a swept instance (a beam, a brace) follows; null for other instances.</summary>
        public SweptProfile SweptProfile { get; set; }

        public bool HasSweptProfile() => SweptProfile != null;

        public SweptProfile GetSweptProfile() => SweptProfile;

        /// <summary>The instance's structural role (beam, brace, column, ...).</summary>
        public Structure.StructuralType StructuralType { get; set; }

        public Structure.StructuralMaterialType StructuralMaterialType { get; set; }

        /// <summary>True for a column placed at a slant.</summary>
        public bool IsSlantedColumn { get; set; }

        public FamilySymbol Symbol
        {
            get => Document?.GetElement(GetTypeId()) as FamilySymbol;
            set => ChangeTypeId(value.Id);
        }

        /// <summary>The material of each geometry object of the instance, by the object's id; the structural material for the others.</summary>
        public System.Collections.Generic.Dictionary<int, ElementId> GeometryMaterials { get; } = new System.Collections.Generic.Dictionary<int, ElementId>();

        /// <summary>The instance's structural material: the one its structural material parameter names; invalid without one.</summary>
        public ElementId StructuralMaterialId => get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM)?.AsElementId() ?? ElementId.InvalidElementId;

        public ElementId GetMaterialIdForGeometryTag(int geometryId) => GeometryMaterials.TryGetValue(geometryId, out ElementId id) ? id : StructuralMaterialId;
    }
}
