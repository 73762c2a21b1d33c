/*
 * Exports a curved (bent) Advance Steel beam in the coordination view as one revolved solid.
 * CreateIfcProduct picks IfcBeam or IfcMember from the orientation of the beam's definition plane.
 * BuildIFCRepresentations creates a Body SweptSolid representation and has BuildBeamBody fill in
 * the revolved solid and the placement matrices. It then passes the beam's features to
 * FeatureConverter with the inverse placement and the mirror flag, so openings share the body's
 * local frame. The arc centre and axis are expressed in that local frame, while the solid's own
 * position stays at the origin.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Profiles;
using ASRepository;
using ASDataObjects.AstorBase;
using ASDataObjects.ProfileBase;
using ASDataObjects.ModelerBase;
using EbInstanceModel;
using IfcEngine;
using IFC2X3;
using System.Windows.Forms;

namespace IFCPlugin
{
    /// <summary>
    /// Converts an instance of the AnalyticalSteel2009 Beam class into an instance of the IFC2X3 IfcBeam class.  
    /// </summary>
    internal class BeamCurvedConverterCoordinationView : BeamConverter
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="obj">Pointer to the AnalyticalSteel2009 Beam object.</param> 
        public BeamCurvedConverterCoordinationView(BentBeamBase obj)
            : base(obj)
        {
        }

        protected override IfcProduct CreateIfcProduct()
        {
            IfcElement ifcElement = null;

            BentBeamBase beamAS = this.ASObject as BentBeamBase;

            // If the object is not a BentBeamBase, no element is created and the method returns
            // null.
            if (null != beamAS)
            {
                Matrix3d matBeamPos = beamAS.DefinitionPlane;
                Point3d orig;
                Vector3d vX, vY, vZ;
                matBeamPos.GetCoordSystem(out orig, out vX, out vY, out vZ);

                // A definition plane whose normal is parallel to global Z holds the arc in a
                // horizontal plane, giving IfcBeam. An arc in a tilted or vertical plane gives
                // IfcMember.
                if (vZ.IsParallelTo(Vector3d.kZAxis, ContextIFC.Instance.Tol))
                {
                    ifcElement = new IfcBeam();
                }
                else
                {
                    ifcElement = new IfcMember();
                }
            }
            return ifcElement;
        }

        protected override List<IfcRepresentation> BuildIFCRepresentations(Beam beamAS, out Matrix3d matBeamPosWCS, out IEnumerable<Tuple<IfcFeatureElementSubtraction, string>> openings)
        {
            IfcShapeRepresentation ifcRepr = new IfcShapeRepresentation();

            List<IfcRepresentation> listRepr = new List<IfcRepresentation> { ifcRepr };

            ifcRepr.ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext;
            ifcRepr.RepresentationIdentifier = new IfcLabel("Body");

            IfcRevolvedAreaSolid ifcRevolved = new IfcRevolvedAreaSolid();
            ifcRepr.RepresentationType = new IfcLabel("SweptSolid");
            ifcRepr.Items = new List<IfcRepresentationItem> { ifcRevolved };

            Matrix3d matBeamPosInverse;
            bool bBeamIsMirrored = false;
            // matBeamPosWCS is filled here, along with the inverse and mirror flag that the
            // feature conversion below needs.
            BuildBeamBody(beamAS as BentBeamBase, ifcRevolved, out matBeamPosWCS, out matBeamPosInverse, out bBeamIsMirrored);

            IEnumerable<ObjectId> features = beamAS.GetFeatures(false);

            // Features are converted with the inverse matrix and mirror flag from BuildBeamBody,
            // so their geometry lands in the same local frame as the revolved solid.
            openings = FeatureConverter.BuildIfcFeatures(features, matBeamPosInverse, bBeamIsMirrored, ifcRepr, ifcRevolved);

            return listRepr;
        }

        /// <summary>
        /// Fills the revolved solid with the mapped profile and with a sweep angle and rotation
        /// axis in the beam's local frame. It returns the un-mirrored local-to-WCS matrix and its
        /// inverse. The inverse is recomputed at the end so that it includes any angle correction.
        /// </summary>
        private void BuildBeamBody(BentBeamBase beamAS, IfcRevolvedAreaSolid revolvedSolid, out Matrix3d mat2WCSNoMirror, out Matrix3d matBeamPosInverse, out bool bBeamIsMirrored)
        {
            IfcProfileDef ifcProfile = ContextIFC.GetProfileDefinitionFromMap(beamAS.GetProfType(), beamAS.ProfName);
            revolvedSolid.SweptArea = ifcProfile;
            Matrix3d matBeamSecAxisTopWCS = beamAS.GetMatProfToWCS();

            // A mirroring profile-to-WCS matrix is not used directly as the placement; it is
            // handled separately below.
            bBeamIsMirrored = matBeamSecAxisTopWCS.IsMirroring();

            CircArc3d arc3d = null;
            beamAS.Get3dSystemlineArc(ref arc3d, true);

            // Included angle of the system-line arc, in radians; it is widened by the body length
            // deltas further down.
            double sweepAngle = arc3d.IncludedAngle;

            // Get the geometry parameters of the arc
            Point3d arcCenter = arc3d.Center;
            Vector3d axis = arc3d.Normal;

            if (bBeamIsMirrored)
            {
                // Get the matrix wc 
                Point3d ori;
                Vector3d vx, vy, vz;
                matBeamSecAxisTopWCS.GetCoordSystem(out ori, out vx, out vy, out vz);
                mat2WCSNoMirror = new Matrix3d();
                // Negating X gives a frame with the same origin that no longer mirrors.
                mat2WCSNoMirror.SetCoordSystem(ori, -vx, vy, vz);

                matBeamPosInverse = mat2WCSNoMirror.GetInverse();

                // The centre and axis are moved into the un-mirrored local frame, and their X is
                // then negated so they match the mirrored geometry.
                arcCenter.TransformBy(matBeamPosInverse);
                axis.TransformBy(matBeamPosInverse);
                // Mirror around the YZ
                arcCenter.x = -arcCenter.x;
                axis.x = -axis.x;

                //Modify the beam plane to consider the mirroring
                mat2WCSNoMirror = mat2WCSNoMirror * Matrix3d.GetRotation(GeometryUtils.PI, Vector3d.kYAxis);
            }
            else
            {
                //The beam plane
                mat2WCSNoMirror = matBeamSecAxisTopWCS;
                // Without mirroring, the profile matrix is used as the placement as it is.
                matBeamPosInverse = mat2WCSNoMirror.GetInverse();
                arcCenter.TransformBy(matBeamPosInverse);
                axis.TransformBy(matBeamPosInverse);
            }

            double topChip = 0;
            double botChip = 0;         
            // The two deltas are body length changes at the ends and are treated as arc lengths
            // below.
            beamAS.GetBodyLengthDeltas(ref topChip, ref botChip);

            double radius = arc3d.Radius;

            // Arc length divided by radius gives radians. For example, deltas of 50 and 30 on a
            // radius of 2000 add 80 / 2000 = 0.04 rad to the sweep.
            double angleDeltas = (topChip + botChip) / radius;
            sweepAngle = sweepAngle + angleDeltas;

            // Only a top delta beyond the point tolerance shifts the start. The frame is rotated
            // by -topChip/radius about the arc axis through the centre. A bottom delta only
            // lengthens the sweep.
            if (Math.Abs(topChip) > ContextIFC.Instance.Tol.EqualPoint)
            {
                //Due to acad .net bug (the rotation always return 0 <= angle <= PI) the orientation is corrected. 
                double angleCorrect = topChip / radius;
                Matrix3d matAngleCrrct = Matrix3d.GetRotation(-angleCorrect, axis, arcCenter);
                mat2WCSNoMirror = mat2WCSNoMirror * matAngleCrrct;
            }
            // Beam always orientated in WCS
            revolvedSolid.Position = new IfcAxis2Placement3D(new IfcCartesianPoint(0, 0, 0));
            // The IFC angle is in degrees, so radians are divided by PI/180; 0.04 rad gives about
            // 2.29 degrees.
            revolvedSolid.Angle = sweepAngle / GeometryUtils.PIDIV180;
            revolvedSolid.Axis = new Line3d(arcCenter, axis).ToIfcAxis1Placement();

            // Recomputed so that the inverse handed to FeatureConverter includes the angle
            // correction above.
            matBeamPosInverse = mat2WCSNoMirror.GetInverse();
        }
    }
}
