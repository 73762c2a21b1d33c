/*
 * Abstract base class that exports an Advance Steel weld pattern as an IfcFastener with object
 * type "Weld". Subclasses supply only AddProperties, which differs by view. Convert sets an
 * identity placement and a body made of one two-point polyline, records the product in the context
 * map and adds it to the model. It then links each consecutive pair of the weld's connected
 * elements through a connects-with-realizing-elements relation, with this weld as the realizing
 * element. Properties are added last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IFC2X3;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace IFCPlugin
{
    internal abstract class WeldConverter : ObjectConverter
    {
        public WeldConverter(FilerObject obj)
            : base(obj)
        {
        }

        public override IfcProduct Convert()
        {
            WeldPattern weld = ASObject as WeldPattern;

            IfcProduct ifcProductElement = CreateIfcProduct();

            ifcProductElement.ObjectType = (IfcLabel)"Weld";

            if (weld != null)
            {
                Matrix3d mj = (weld as ActiveConstructionElement).CS;

                // With the identity placement, the polyline points are used as stored, with no
                // local transform.
                ifcProductElement.ObjectPlacement = Matrix3d.kIdentity.ToIfcObjectPlacement();

                ifcProductElement.Representation = BuildRepresentation(weld);

                (ifcProductElement as IfcElement).Tag = null;

                // The weld is recorded in the context map only when the cast to WeldPattern
                // succeeded.
                ContextIFC.Instance.m_MapObjAStoIFC.Add(weld.ToLongID(), ifcProductElement);
            }

            EbInstanceModel.EarlyBindingInstanceModel.Add(ifcProductElement);

            IEnumerable<ObjectId> relObjects;
            (weld as AtomicElement).GetConnectedElements(out relObjects);
            var lstRelObjects = relObjects.ToList();

            int cpt = lstRelObjects.Count();
            // Relations link neighbours in list order. For example, connected elements A, B and C
            // give A–B at i=1 and B–C at i=2, so two relations. With zero or one connected
            // element, no relation is made.
            if (cpt > 1)
            {
                for (int i = 1; i < cpt; i++)
                {
                    IfcProduct product1 = ContextIFC.Instance.GetIFCProduct(lstRelObjects[i - 1]);
                    IfcProduct product2 = ContextIFC.Instance.GetIFCProduct(lstRelObjects[i]);
                    // A pair is skipped when either element has no IFC product in the context.
                    if (product1 != null && product2 != null)
                    {
                        // These explicit casts require both products to be IfcElement; any other
                        // type throws InvalidCastException.
                        IfcElement relatingElement = (IfcElement)product1;
                        IfcElement relObject = (IfcElement)product2;
                        List<IfcElement> toBind = new List<IfcElement>();
                        toBind.Add(ifcProductElement as IfcElement);

                        // Each pair gets its own relation, and each relation lists only this weld
                        // as its realizing element.
                        RelConnectsWithRealizingElementsIFC.SetRelConnectsWithRealizingElements(null, null, relatingElement, relObject, toBind);
                    }
                }
            }

            AddProperties(ifcProductElement);

            return ifcProductElement;
        }

        protected override IfcProduct CreateIfcProduct()
        {
            // The fastener gets the weld's global id, the shared owner history, an empty name and
            // no description.
            IfcFastener ifcProductElement = new IfcFastener();

            WeldPattern weldPat = ASObject as WeldPattern;
            ifcProductElement.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(weldPat);
            ifcProductElement.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            ifcProductElement.Name = "";
            ifcProductElement.Description = null;

            return ifcProductElement;
        }

        public override FilerObject.eObjectType GetElementType()
        {
            return FilerObject.eObjectType.kWeldPattern;
        }

        /// <summary>
        /// Builds a "Body" shape of type "GeometricCurveSet" that holds a single two-point
        /// IfcPolyline.
        /// </summary>
        private IfcProductRepresentation BuildRepresentation(AtomicElement atomicElem)
        {
            IfcProductDefinitionShape pDefShape = new IfcProductDefinitionShape();
            IfcShapeRepresentation shape = new IfcShapeRepresentation();

            pDefShape.Representations = new List<IfcRepresentation>()
                {
                    shape,
                };
            shape.ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext;
            shape.RepresentationIdentifier = "Body";
            shape.RepresentationType = "GeometricCurveSet";

            shape.Items = new List<IfcRepresentationItem>();

            Point3d start = Point3d.kOrigin;
            Point3d end = Point3d.kOrigin;
            // For a weld line, the polyline runs from the first to the last point of the back
            // seam, so any points between them are dropped.
            if (atomicElem is WeldLine)
            {
                WeldLine weld = atomicElem as WeldLine;
                Point3d[] front;
                weld.GetWeldPoints(out front, WeldPattern.eSeamPosition.kFront);
                Point3d[] back;
                weld.GetWeldPoints(out back, WeldPattern.eSeamPosition.kBack);
                start = back.First();
                end = back.Last();
            }
            else
            {
                // For any other weld pattern, both points are the center point, which gives a
                // zero-length polyline.
                WeldPattern weld = atomicElem as WeldPattern;
                start = end = weld.CenterPoint;
            }

            IfcPolyline poly = new IfcPolyline();
            poly.Points = new List<IfcCartesianPoint>()
                {
                    start.ToIfcCartesianPoint(),
                    end.ToIfcCartesianPoint(),
                };

            shape.Items.Add(poly);

            return pDefShape;
        }
    }
}
