/*
 * Converts a connector into an IfcMechanicalFastener. The fastener gets an identity placement, a
 * Brep body from the detailed modeler bodies, and the connector's diameter and length. It is
 * recorded in the context map and the instance model. It is then set as the realizing element of a
 * connection between each consecutive pair of the connector's connected elements. Those elements
 * must already have IFC products, or their pair is skipped.
 */
using System.Collections.Generic;
using System.Linq;

using EbInstanceModel;
using IFC2X3;

using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

namespace IFCPlugin
{
    class ConnectorConverterCoordinationView : ObjectConverter
    {
        public ConnectorConverterCoordinationView(Connector obj) : base(obj) { }

        public override FilerObject.eObjectType GetElementType()
        {
            return FilerObject.eObjectType.kConnector;
        }

        /// <summary>
        /// Only the shell is filled here; GlobalId, ObjectType, placement and geometry are set
        /// afterwards in Convert.
        /// </summary>
        protected override IfcProduct CreateIfcProduct()
        {
            IfcMechanicalFastener ifcEfcMechanicalFastener = new IfcMechanicalFastener();
            ifcEfcMechanicalFastener.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            ifcEfcMechanicalFastener.Name = "";
            ifcEfcMechanicalFastener.Description = null;
            return ifcEfcMechanicalFastener;
        }

        protected override void AddProperties(IfcProduct ifcElem)
        {
        }


        public override IfcProduct Convert()
        {
            Connector asObj = ASObject as Connector;
            var ifcEfcProduct = CreateIfcProduct();
            ifcEfcProduct.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(asObj);
            // The connector's construction role becomes the IFC ObjectType text.
            ifcEfcProduct.ObjectType = (asObj as ConstructionElement).Role;


            if (asObj != null)
            {
                // With an identity placement, the Brep coordinates from the modeler bodies are
                // taken as they are in the shared geometric context.
                ifcEfcProduct.ObjectPlacement = Matrix3d.kIdentity.ToIfcObjectPlacement();
                ifcEfcProduct.Representation = BuildRepresentation(asObj);
                foreach (var repr in ifcEfcProduct.Representation.Representations)
                {
                    // Each representation is tied to the connector's layer, so layer assignment
                    // can be produced from the map later.
                    ContextIFC.AddRepresentationToLayerMap(asObj.Layer, repr);
                }

                ((ifcEfcProduct as IfcElement)).Tag = null;

                ((IfcMechanicalFastener)ifcEfcProduct).NominalDiameter = asObj.Diameter;

                ((IfcMechanicalFastener)ifcEfcProduct).NominalLength = asObj.Length;

                // Records the product under the connector's long ID in the context map.
                ContextIFC.Instance.m_MapObjAStoIFC.Add(asObj.ToLongID(), ifcEfcProduct);
            }

            EarlyBindingInstanceModel.Add(ifcEfcProduct);

            // Create the relationships
            IEnumerable<ObjectId> connectedIds;
            // Gets the ids of the elements this connector joins.
            asObj.GetConnectedElements(out connectedIds, 1);

            var connectedIdList = connectedIds.ToList();

            var count = connectedIdList.Count();

            // Relationships chain neighbouring ids: with connected elements A, B and C the loop
            // creates A–B and B–C but no A–C, and a single element creates none.
            if (count > 1)
            {
                for (int i = 1; i < count; i++)
                {
                    var o1 = ContextIFC.Instance.GetIFCProduct(connectedIdList[i - 1]);
                    var o2 = ContextIFC.Instance.GetIFCProduct(connectedIdList[i]);
                    // A pair is skipped when either element has no IFC product in the context yet.
                    if (o1 != null && o2 != null)
                    {
                        var element1 = (IfcElement)o1;
                        var element2 = (IfcElement)o2;
                        List<IfcElement> realizingElements = new List<IfcElement>();
                        realizingElements.Add(ifcEfcProduct as IfcElement);
                        // The fastener is the sole realizing element of each connection it
                        // creates.
                        RelConnectsWithRealizingElementsIFC.SetRelConnectsWithRealizingElements(null, null, element1, element2, realizingElements);
                    }
                }
            }



            // Add Properties

            AddProperties(ifcEfcProduct);

            return ifcEfcProduct;
            }

        /// <summary>
        /// Builds a "Brep" body with one item per detailed modeler body of the element.
        /// </summary>
        protected IfcProductRepresentation BuildRepresentation(AtomicElement atomicElem)
        {
            IfcProductDefinitionShape productDefinitionShape = new IfcProductDefinitionShape();
            IfcShapeRepresentation shapeRepresentation = new IfcShapeRepresentation();
            productDefinitionShape.Representations = new List<IfcRepresentation> { shapeRepresentation };
            shapeRepresentation.ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext;
            shapeRepresentation.RepresentationIdentifier = new IfcLabel("Body");
            shapeRepresentation.RepresentationType = new IfcLabel("Brep");
            shapeRepresentation.Items = new List<IfcRepresentationItem>();

            ModelerBody[] bodies;
            // The detailed body context is requested, so the exported shape uses the detailed
            // rather than any simplified geometry.
            atomicElem.GetModelerBodyList(BodyContext.eBodyContext.kDetailed, out bodies);   // Take bodies for shape
            foreach (ModelerBody body in bodies)
            {
                shapeRepresentation.Items.Add(PropertiesUtils.ConvertModelerToIfcBrep(body));
            }

            return productDefinitionShape;

        }
    }
}
