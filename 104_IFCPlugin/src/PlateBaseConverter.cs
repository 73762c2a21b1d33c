using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADLink.Unsupported;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Modelling;
using IFC2X3;
using EbInstanceModel;

namespace IFCPlugin
{
    /// <summary>
    /// Abstract class used for plate and PlateBase conversion.
    /// </summary>
    abstract class PlateBaseConverter : ObjectConverter
    {
        public PlateBaseConverter(PlateBase obj) : base(obj)
        {
        }

        /// <summary>
        /// get plate CS and zmove it according to plate justification
        /// </summary>
        /// <returns></returns>
        protected Matrix3d getPlateCSWithJustification()
        {
            // Converts the Advance Steel plate base to an IfcElement with an extruded body.
            // Subclasses choose the concrete IFC entity and the property sets that get attached.
            PlateBase thisPlate = (PlateBase)ASObject;

            Matrix3d ucs = thisPlate.CS;
            Matrix3d matrix = new Matrix3d();
            // This value is overwritten on the next assignment, so the plate normal has no effect
            // here.
            Vector3d vector = thisPlate.PlateNormal;
            int offsetMulti = thisPlate.TopIsZPositive ? 1 : -1;
            // The offset is (Portioning - 1) * Thickness along local Z, and it flips sign when the
            // top is not on +Z. Example: Portioning 0.5, Thickness 10 and top on +Z gives z = -5.
            // Portioning 1 gives no shift.
            vector = new Vector3d(0, 0, (thisPlate.Portioning - 1) * thisPlate.Thickness * offsetMulti);
            matrix.SetTranslation(vector);
            // The translation is post-multiplied, so the shift applies along the plate's own Z
            // axis rather than world Z.
            ucs *= matrix;
            return ucs;
        }

        /// <summary>
        /// Convert plate to IfcPlate.
        /// </summary>
        /// <returns>reference to an IfcPlate object</returns>
        public override IfcProduct Convert()
        {
            // The steps run in order. The product must exist before the representation is built,
            // and the representations must exist before the layer mapping loops over them.
            PlateBase thisPlate = (PlateBase)ASObject;

            var plateSTD = CreateIfcProduct();
            plateSTD.ObjectType = thisPlate.Role;

            // create/update representation
            BuildRepresentation(plateSTD as IfcElement);

            foreach (var rep in plateSTD.Representation.Representations)
            {
                // Every representation on the product is tied to the plate's layer, including any
                // that BuildRepresentation adds beyond the body.
                ContextIFC.AddRepresentationToLayerMap(thisPlate.Layer, rep);
            }

            // The model handle is the key. Add throws if the same plate is converted twice.
            ContextIFC.Instance.m_MapObjAStoIFC.Add(thisPlate.ToLongID(), plateSTD);

            //material
            ContextIFC.Instance.AddToMaterialDict(thisPlate, plateSTD);

            AddProperties(plateSTD);

            //To add Propeties and other features to insances in export for each part
            EarlyBindingInstanceModel.Add(plateSTD);

            return plateSTD;
        }

        /// <summary>
        /// Returns the object type handled by this converter.
        /// </summary>
        /// <returns>eObjectType:plate</returns>
        public override FilerObject.eObjectType GetElementType()
        {
            return FilerObject.eObjectType.kPlate;
        }

        /// <summary>
        /// Add plate representation + features to an existing IfcElement object.
        /// Creates a IfcShapeRepresentation object and an IfcProductDefinitionShape for it.
        /// </summary>
        /// <param name="ifcElem">IfcElement that will be augmented with the plate representation</param>
        protected virtual void BuildRepresentation(IfcElement ifcElem)
        {
            PlateBase plate = (PlateBase)ASObject;
            bool bReverse = !plate.TopIsZPositive;
            // This CS includes the justification shift. Its inverse is passed later to the hole
            // features so they land in the same frame as the extrusion.
            Matrix3d plateCS = getPlateCSWithJustification();
            ifcElem.ObjectPlacement = plateCS.ToIfcObjectPlacement();
            ifcElem.Tag = null;

            // geometry
            Polyline3d contour = plate.GetOuterContour(plate.CS, false, false, BodyContext.eBodyContext.kModelContext);
            IfcCurve ifcCurve = contour.GetIfcCurve(true);

            // Normal Vector
            Vector3d normalVector = plate.PlateNormal;
            IfcArbitraryClosedProfileDef ifcCPofile_0 = new IfcArbitraryClosedProfileDef()
            {
                ProfileType = IfcProfileTypeEnum.AREA,
                ProfileName = "-",
                OuterCurve = ifcCurve
            };

            IfcExtrudedAreaSolid ifcSolidExtrusion = new IfcExtrudedAreaSolid()
            {
                SweptArea = ifcCPofile_0,
                Position = new IfcAxis2Placement3D(new IfcCartesianPoint(0, 0, 0), // cartesian origin
                                                 new IfcDirection(0, 0, 1), // z direction reference
                                                 new IfcDirection(1, 0, 0)  // x direction reference
                                               ),
                ExtrudedDirection = new IfcDirection(0, 0, (bReverse ? -1 : 1)),
                Depth = plate.Thickness
            };

            //representation
            IfcShapeRepresentation ifcLocalRepresentation = new IfcShapeRepresentation()
            {
                Items = new List<IfcRepresentationItem>() { ifcSolidExtrusion },
                ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext,
                RepresentationIdentifier = "Body",
                RepresentationType = "SweptSolid"
        };

            //Creating IfcProductDefinitionShape for our IfcProducts.
            IfcProductDefinitionShape productShape = new IfcProductDefinitionShape()
            {
                Representations = new List<IfcRepresentation>() { ifcLocalRepresentation },
                Description = null,
                Name = null
            };
            ifcElem.Representation = productShape;

            // The features are passed to FeatureConverter along with the body solid and its
            // representation, so the holes can become voids on this element.
            IEnumerable<ObjectId> featuers = plate.GetFeatures(false);

            //Holes
            FeatureConverter.AddToIFCRelVoid(ifcElem, FeatureConverter.BuildIfcFeatures(featuers, plateCS.GetInverse(), bReverse, ifcLocalRepresentation, ifcSolidExtrusion));
        }
    }
}
