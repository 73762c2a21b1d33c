/*
 * Converts a screw bolt pattern for the fabrication view by overriding three hooks of
 * BoltConverter. The bolt element gets a Bolt and a SurfaceTreatment property set. Nut and washer
 * components get a set chosen by their ObjectType, plus the pattern's surface treatment. The body
 * geometry is a curve set with one straight segment per bolt.
 */
using System.Collections.Generic;

using IFC2X3;

using EbInstanceModel;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.CADLink;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

using IFCPlugin;
using Autodesk.AdvanceSteel.Utils;

namespace IFCPlugin
{
    class BoltConverterFabricationView : BoltConverter
    {
        public BoltConverterFabricationView(ScrewBoltPattern obj) : base(obj) { }

        protected override void AddProperties(IfcProduct ifcElem)
        {
            ScrewBoltPattern boltPattern = ASObject as ScrewBoltPattern;

            // The same default unit value is handed to every property-set builder in this method.
            IfcUnit lengthUnit = default(IfcUnit);

            // Bolt
            List<IfcObject> objValue1 = new List<IfcObject>();
            objValue1.Add(ifcElem);
            // Links the Bolt property set, built from the whole pattern, to this single element
            // through a properties relationship.
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, objValue1, AISC_EM11_Psets.Bolt(boltPattern, lengthUnit));

            // SurfaceTreatment
            List<IfcObject> objValue = new List<IfcObject>();
            objValue.Add(ifcElem);
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, objValue, AISC_EM11_Psets.SurfaceTreatment(boltPattern, lengthUnit));

        }

        protected override void AddPropertiesForComponent(IfcElement ifcElem, SetNutsBoltWithPosition item)
        {
            int position = item.Position;
            
            IfcUnit lengthUnit = default(IfcUnit);

            // The match is on the exact ObjectType text, so a component with any other type gets
            // only the surface treatment set below.
            if ((string)ifcElem.ObjectType == "Nut")
            {
                List<IfcObject> objValue = new List<IfcObject>();
                objValue.Add(ifcElem);
                // The component's Position is forwarded with its nut-and-bolt set, so the builder
                // knows where in the assembly this nut sits.
                RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, objValue, AISC_EM11_Psets.Nut(item.SetNutsBolt, position, lengthUnit));
            }
            else if ((string)ifcElem.ObjectType == "Washer")
            {
                List<IfcObject> objValue = new List<IfcObject>();
                objValue.Add(ifcElem);
                RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, objValue, AISC_EM11_Psets.Washer(item.SetNutsBolt, position, lengthUnit));
            }

            // SurfaceTreatment
            ScrewBoltPattern boltPattern = ASObject as ScrewBoltPattern;
            List<IfcObject> objValue2 = new List<IfcObject>();
            objValue2.Add(ifcElem);
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, objValue2, AISC_EM11_Psets.SurfaceTreatment(boltPattern, lengthUnit));

        }



        /// <summary>
        /// Builds a "GeometricCurveSet" body with one two-point polyline per hole midpoint and no
        /// solid geometry.
        /// </summary>
        protected override IfcProductRepresentation BuildRepresentation(AtomicElement atomicElem)
        {
            IfcProductDefinitionShape newShape = new IfcProductDefinitionShape();
            IfcShapeRepresentation shapeRepresentation = new IfcShapeRepresentation();
            newShape.Representations = new List <IfcRepresentation>{ shapeRepresentation };
            shapeRepresentation.ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext;
            shapeRepresentation.RepresentationIdentifier = new IfcLabel("Body");
            shapeRepresentation.RepresentationType = new IfcLabel("GeometricCurveSet");
            shapeRepresentation.Items = new List<IfcRepresentationItem>();

            Point3d[] midPoints;

            ScrewBoltPattern boltPattern = atomicElem as ScrewBoltPattern;
            boltPattern.GetMidpoints(out midPoints);

            for (int i = 0; i < midPoints.Length; i++)
            {
                Point3d startpoint = midPoints[i];
                // Each segment runs from the midpoint against the pattern normal for ScrewLength;
                // for example, midpoint (0,0,100), normal (0,0,1) and length 50 give an end at
                // (0,0,50).
                Point3d endpoint = startpoint - boltPattern.Normal * boltPattern.ScrewLength;

                var lineBeam = new IfcPolyline();
                lineBeam.Points = new List<IfcCartesianPoint>
                {
                    startpoint.ToIfcCartesianPoint(),
                    endpoint.ToIfcCartesianPoint()
                };
                shapeRepresentation.Items.Add(lineBeam);
            }

            return newShape;

        }

    }
}
