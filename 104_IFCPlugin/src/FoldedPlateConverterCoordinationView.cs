using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Modelling;
using IFC2X3;
using System.Collections.Generic;

namespace IFCPlugin
{
    /// <summary>
    /// Convert the element in the coordination view
    /// </summary>

    class FoldedPlateConverterCoordinationView : PlateConverter
    {
        public FoldedPlateConverterCoordinationView(FoldedPlate obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Create the representation for the IfcPlate element
        /// </summary>
        /// <param name="ifcElem">the IfcPlate element</param>
        protected override void BuildRepresentation(IfcElement ifcElem)
        {
            FoldedPlate aSteelElem = ASObject as FoldedPlate;

            // An identity placement is used so the B-rep coordinates are read as they stand.
            ifcElem.ObjectPlacement = Matrix3d.kIdentity.ToIfcObjectPlacement();
            ifcElem.Tag = null; //In force with IFC2.0

            IfcShapeRepresentation ifcShapeRepresentation = new IfcShapeRepresentation
            {
                Items = new List<IfcRepresentationItem>(),
                ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext,
                RepresentationIdentifier = "Body",
                RepresentationType = "Brep"
            };

            ModelerBody[] folderPlateBodies;
            aSteelElem.GetModelerBodyList(BodyContext.eBodyContext.kDetailed, out folderPlateBodies);
            foreach (ModelerBody body in folderPlateBodies)
            {
                ifcShapeRepresentation.Items.Add(PropertiesUtils.ConvertModelerToIfcBrep(body));
            }

            IfcProductDefinitionShape ifcProductDefinitionShape = new IfcProductDefinitionShape
            {
                Representations = new List<IfcRepresentation> { ifcShapeRepresentation },
                Description = null, // In force with IFC2.0
                Name = null, // In force with IFC2.0
            };
            ifcElem.Representation = ifcProductDefinitionShape;
        }

        /// <summary>
        /// Create the specific product (wall, slab, beam...) from the Advance Steel element
        /// </summary>
        /// <returns>IfcProduct</returns>

        protected override IfcProduct CreateIfcProduct()
        {
            IfcElement ifcElem = null;
            // This is read as a Plate; the element is created as an IfcPlate, keyed by the
            // object's role.
            Plate aSteelElem = ASObject as Plate;
            IfcRootElementFactory<IfcPlate> factory = new IfcRootElementFactory<IfcPlate>();
            ifcElem = factory.MakeElement(aSteelElem.Role, "-", ContextIFC.Instance.GetIfcGloballyUniqueId(aSteelElem));
            return ifcElem;
        }

        /// <summary>
        /// Gets the type of the element from Advance Steel.
        /// Needed for mapping of name between Advance Steel and IFC
        /// </summary>
        /// <returns>The type of the element from Advance Steel</returns>
        public override FilerObject.eObjectType GetElementType()
        {
            // A folded plate is mapped to the hull element type for the name mapping.
            return FilerObject.eObjectType.kHullElement;
        }
    }
}
