/*
 * Exports a poly beam in the coordination view, reusing BeamConverterCoordinationView but
 * replacing its class selection and geometry. CreateIfcProduct reads the system line curve and
 * gives IfcBeam only when the curve is planar and its plane is parallel to the XY plane.
 * BuildIFCRepresentations writes the detailed modeler bodies as Brep items under an identity
 * placement and returns no openings.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Geometry;
using IFC2X3;
using System;
using System.Collections.Generic;
using ASDataObjects.ModelerBase;

namespace IFCPlugin
{
    /// <summary>
    /// Converts an instance of the AnalyticalSteel2009 Beam class into an instance of the IFC2X3 IfcBeam class.  
    /// </summary>
    internal class BeamPolyConverterCoordinationView : BeamConverterCoordinationView
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="obj">Pointer to the AnalyticalSteel2009 Beam object.</param> 
        public BeamPolyConverterCoordinationView(Beam obj)
            : base(obj)
        {            
        }

        protected override IfcProduct CreateIfcProduct()
        {
            IfcElement ifcElement = null;

            PolyBeam plBeamAS = this.ASObject as PolyBeam;
            Curve3d curveSyst = null;
            plBeamAS.GetSystemlineCurve(ref curveSyst);

            Plane planeSyst = null;
            if (curveSyst.IsPlanar(out planeSyst))
            {
                // A local tolerance of 0.001 is used here rather than the shared context
                // tolerance.
                Tol planeTol = new Tol(0.001, 0.001);

                if (planeSyst.IsParallel(Plane.kXYPlane, planeTol))
                {
                    ifcElement = new IfcBeam();
                }
            }
            // Both non-planar curves and planes not parallel to XY reach this point, and they
            // become IfcMember.
            if (null == ifcElement)
            {
                ifcElement = new IfcMember();
            }
            return ifcElement;
        }

        protected override List<IfcRepresentation> BuildIFCRepresentations(Beam beamAS, out Matrix3d matBeamPosWCS, out IEnumerable<Tuple<IfcFeatureElementSubtraction, string>> openings)
        {
            // The placement is identity, so the Brep items are used without any further transform.
            matBeamPosWCS = Matrix3d.kIdentity;

            IfcShapeRepresentation ifcRepr = new IfcShapeRepresentation();
            List<IfcRepresentation> listRepr = new List<IfcRepresentation> { ifcRepr };

            ifcRepr.ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext;
            ifcRepr.RepresentationIdentifier = new IfcLabel("Body");            
            ifcRepr.RepresentationType = new IfcLabel("Brep");

            ifcRepr.Items = new List<IfcRepresentationItem>();

            ModelerBody[] bodies;
            // One Brep item is added per body of the detailed context; an empty body list leaves
            // the representation with no items.
            beamAS.GetModelerBodyList(BodyContext.eBodyContext.kDetailed, out bodies);

            foreach (ModelerBody mBody in bodies)
            {
                ifcRepr.Items.Add(PropertiesUtils.ConvertModelerToIfcBrep(mBody));
            }

            // No openings are built separately here; the empty list satisfies the out parameter.
            openings = new List<Tuple<IfcFeatureElementSubtraction, string>>();

            return listRepr;
        }

        /// <summary>
        /// Reports kPolyBeam as the source object type used for mapping.
        /// </summary>
        public override FilerObject.eObjectType GetElementType()
        {
            return FilerObject.eObjectType.kPolyBeam;
        }
    }
}
