/*
 * Static geometry helpers that turn beam objects from the steel automation COM library into
 * points, arcs, axes and coordinate systems from the geometry COM library. The cross-section
 * methods read a beam's coordinate system at one end and move its origin onto the beam's system
 * reference axis. They do this by projecting the axis point onto the plane through that origin,
 * then flattening the system with ChangeCS2XY before mapping profile extents into world space.
 * Axis-body intersection tries the requested body context first and, on a miss, retries against
 * the unnotched body. A private helper casts the lines and picks the nearest hit. No state is kept
 * between calls.
 */
using System;
using DSCGEOMCOMLib;
using AstSTEELAUTOMATIONLib;
using Microsoft.VisualBasic.CompilerServices;

namespace ASBaseLibrary
{
    public class GeometryHelpers
    {
        /// <summary>
        /// Builds a circular arc through the three points the bent beam reports on its physical
        /// system line, passing the middle point last so the arc runs from min to max through mid.
        /// </summary>
        public static Arc3d GetArcFromCurvedBeam(IBentBeam Beam)
        {
            AstSTEELAUTOMATIONLib.IPoint3d _min;
            AstSTEELAUTOMATIONLib.IPoint3d _mid;
            AstSTEELAUTOMATIONLib.IPoint3d _max;
            Beam.getPhysMinMaxPointOnSystemline(out _min, out _mid, out _max);
         
            Arc3d m_BeamArc = new Arc3d();
            m_BeamArc.CreateFromPoints((Point3d)_min, (Point3d)_max,(Point3d)_mid);
            return m_BeamArc;
        }
        /// <summary>
        /// Returns the angle that spaces items Spacing apart along a circle. The circumference
        /// divided by Spacing gives the count, and 2π over that count reduces to Spacing/Radius
        /// radians: Spacing 100 and Radius 1000 gives 0.1. Spacing zero gives an angle of zero, and
        /// Radius zero gives infinity.
        /// </summary>
        public static double GetAngleFromSpacingAndRadius(double Spacing, double Radius)
        {
            double _c = 2 * Math.PI * Radius;
            double _holes = _c / Spacing;
            return 2 * Math.PI / _holes;
        }
        /// <summary>
        /// Interpolates along the segment from FirstPoint towards SecondPoint: 0 gives FirstPoint,
        /// 1 gives SecondPoint and 0.5 the midpoint, while values outside 0..1 extrapolate along
        /// the same line.
        /// </summary>
        public static Point3d RelativePoint(Point3d FirstPoint, Point3d SecondPoint, double LengthMultiplier)
        {
            Point3d RelP;
            Vector3d vect = SecondPoint.Subtract(FirstPoint);
            vect.Multiply(LengthMultiplier);
            RelP = new Point3d();
            RelP.setFrom(FirstPoint);
            RelP.Add(vect);
            return RelP;
        }

     
        /// <summary>
        /// Writes into ResultPoint the hit nearest BasePoint on the axis along Direction, and
        /// returns whether the helper accepted it. The modeler is fetched late-bound, so any
        /// failure, such as a body without getAstModeler or PhysicalCSMid, surfaces as "Not a valid
        /// body" with the original as inner exception.
        /// </summary>
        public static bool IntersectionOfAxisAndBody(Point3d BasePoint, Vector3d Direction, IAstObject TargetBody, ref Point3d ResultPoint, eBodyContext IntersectType = eBodyContext.kBodyNormal, bool Extended = true, Boolean InThisDirection = false)
        {
            bool Result;
            //+ Get the first modeller from the beam
            try
            {
                 IAstModeler TempMod;
                 bool IntersectionFound;
                 TempMod = (IAstModeler)NewLateBinding.LateGet(TargetBody, null, "getAstModeler", new object[] { IntersectType }, null, null, null);

                IntersectionFound = IntersectionOfAxisAndModeller(Direction, BasePoint, TempMod, ref ResultPoint, Extended, InThisDirection);
                if (!IntersectionFound)
                {
                    //+ Try to get this intersection with the main body
                  TempMod = (IAstModeler)NewLateBinding.LateGet(TargetBody, null, "getAstModeler", new object[] { eBodyContext.kBodyUnNotched }, null, null, null);
                    // For beams, the base point is moved back along the physical mid X axis by its
                    // local x coordinate. A point at local x 250 moves 250 back, which reaches
                    // local x zero when that axis has unit length. For other bodies ScaledGrad
                    // stays zero.
                    Vector3d ScaledGrad = new Vector3d();
                    Point3d NotchedCS = new Point3d();
                    NotchedCS.setFrom(BasePoint);
                    if (TargetBody.IsKindOf(eClassType.kBeamClass))
                    {
                        CS3d PhysCS = new CS3d();
                        PhysCS = (CS3d)NewLateBinding.LateGet(TargetBody, null, "PhysicalCSMid", new object[0], null, null, null);
                        Point3d co_s = new Point3d();
                        co_s.setFrom(BasePoint);
                        co_s.TransformBy(PhysCS.Matrix3d.Inverse) ;
                        ScaledGrad.setFrom(PhysCS.XAxis);
                        ScaledGrad.Multiply(co_s.x);
                        ScaledGrad.Multiply(-1);
                        NotchedCS.Add(ScaledGrad);

                    }
                    IntersectionFound = IntersectionOfAxisAndModeller(Direction, NotchedCS, TempMod, ref ResultPoint, Extended, InThisDirection);
                    // Reverses the shift on the result so it lines up with the caller's base point
                    // again. This runs even when the retry found nothing, which leaves ResultPoint
                    // offset.
                    ScaledGrad.Multiply(-1);
                    ResultPoint.Add(ScaledGrad);
                }
                Result = IntersectionFound;
            }
            catch (Exception exc)
            {
                throw new Exception("Not a valid body", exc);
            }
            return Result;
        }

        /// <summary>
        /// Casts a segment from Origin along Direction scaled by 10,000,000 so it reaches far
        /// beyond Direction's own length. Unless InThisDirection is set, a second segment in the
        /// opposite sense is cast and its hits appended, so hits behind Origin also compete.
        /// </summary>
        static private bool IntersectionOfAxisAndModeller(Vector3d Direction, Point3d Origin, IAstModeler Modeller, ref Point3d ReturnedPoint, Boolean Extended = true, Boolean InThisDirection = false)
        {
            Boolean NearestPointFound = false;
            // ReturnedPoint starts at Origin, so with no hits it still holds Origin while the
            // method returns false.
            ReturnedPoint.setFrom(Origin);
            Vector3d ScaledGrad = new Vector3d();
            ScaledGrad.setFrom(Direction);
            ScaledGrad.Multiply(10000000);
            Line3d CrossTestLine = new Line3d();
            CrossTestLine.CreateFromVectorAndPoint(Origin, ScaledGrad);
            var TempPoint3dArray = new Point3dArray();
            TempPoint3dArray = (Point3dArray)Modeller.intersectWithLine((AstSTEELAUTOMATIONLib.ILine3d)CrossTestLine);
            Point3d TempPoint = new Point3d();

            if (!InThisDirection)
            {
                ScaledGrad.Multiply(-1);
                Point3dArray TempPoint3dArray2;
                TempPoint3dArray2 = new Point3dArray();
                CrossTestLine.CreateFromVectorAndPoint(Origin, ScaledGrad);
                TempPoint3dArray2 = (Point3dArray)Modeller.intersectWithLine((AstSTEELAUTOMATIONLib.ILine3d)CrossTestLine);
                foreach (Point3d TempPoint_loopVariable in TempPoint3dArray2)
                {
                    TempPoint = TempPoint_loopVariable;
                    TempPoint3dArray.Add(TempPoint);
                }
            }
            //+ look through the array and find the nearest point to the given point
            var ShortestDistance = double.MaxValue;
            // Keeps the hit closest to Origin; because the comparison is strict, equal distances
            // keep the earlier hit, which comes from the forward segment.
            foreach (Point3d TempPoint_loopVariable in TempPoint3dArray)
            {
                TempPoint = TempPoint_loopVariable;
                if (ShortestDistance > TempPoint.DistanceTo(Origin))
                {
                    ShortestDistance = TempPoint.DistanceTo(Origin);
                    ReturnedPoint.setFrom(TempPoint);
                    NearestPointFound = true;
                }
            }
            bool Result;
            //+ if not extended and point found further away than the direction vector return a false
            if (!Extended && Origin.DistanceTo(ReturnedPoint) > Direction.Length)
            {
                Result = false;
            }
            //+ if in this direction and if result point is not codirectionale with direction vector
            else if (InThisDirection && !Direction.IsCodirectionalWith(ReturnedPoint.Subtract(Origin)))
            {
                Result = false;
            }
            else
            {
                Result = NearestPointFound;
            }

            return Result;
        }
        
        
        public static Point3d IntersectionOfAxisAndPlane(Point3d Origin, Vector3d Direction, plane TargetPlane)
        {
            Axis TempAxis = new Axis(Direction, Origin);
            return TempAxis.IntersectWithPlane(TargetPlane);
        }
        /// <summary>
        /// Returns the world position of the centre of the profile's extents at one beam end. Start
        /// uses the physical start system moved back along unit X by StartLengthOffset. The default
        /// enum value uses the mid system. Any other value uses the end system.
        /// </summary>
        public static Point3d CrossSectionCentre(IBeam FromBeam, eBeamEnd BeamEnd)
        {
            var _profExtents = (Extents)FromBeam.getProfType().getGeomExtents();
            Point3d _rel = RelativePoint(_profExtents.MinPoint, _profExtents.MaxPoint, 0.5);

            CS3d _CS = new CS3d();
            Vector3d _offset = new Vector3d();
            if (BeamEnd == eBeamEnd.kBeamStart)
            {
                _CS =(CS3d) FromBeam.PhysicalCSStart;
                _offset.setFrom(_CS.XAxis);
                _offset.Normalize();
                _offset.Multiply(-FromBeam.StartLengthOffset);
                _CS.Origin.Add(_offset);
            }
            else if (BeamEnd == default(eBeamEnd))
            {
                _CS = (CS3d)FromBeam.PhysicalCSMid;
            }

            else
            {
                _CS = (CS3d)FromBeam.PhysicalCSEnd;
                _offset.setFrom(_CS.XAxis);
                _offset.Normalize();
                // The end CS is moved forward along X by the end length offset.
                _offset.Multiply(FromBeam.EndLengthOffset);
                _CS.Origin.Add(_offset);
            }


             Point3d _centreProp = new Point3d();
             Vector3d _centrePCnormal = new Vector3d();

            AstSTEELAUTOMATIONLib.IPoint3d _centreRef;
            AstSTEELAUTOMATIONLib.IVector3d _normalRef;
            // The system reference axis point is projected onto the plane through the chosen
            // origin with the axis direction as normal. This puts the origin where the reference
            // axis crosses that cross-section plane, before the extents midpoint is mapped through
            // the system's matrix.
            FromBeam.getRefAxisWCS(eProfRefAxis.kSysSys, out _centreRef, out _normalRef);
            _centrePCnormal = (Vector3d)_normalRef;
            _centreProp = (Point3d)_centreRef;
            plane plane1;

            plane1 = new plane();
            plane1.CreateFromPointAndNormal(_CS.Origin, _centrePCnormal);
            _centreProp.orthoProject(plane1);
            _CS.Origin = _centreProp;
            _CS.ChangeCS2XY();
            _rel.TransformBy(_CS.Matrix3d);
            return _rel;
        }
        /// <summary>
        /// Returns the four corners of the profile's extents rectangle in world space at the start,
        /// or for any other value the end, using the beam's system coordinate system. The corners
        /// come in the order (minX,minY), (maxX,minY), (maxX,maxY), (minX,maxY). Each is the origin
        /// plus its extents offset transformed by the matrix.
        /// </summary>
        public static IPoint3dArray CrossSectionCorners(IBeam FromBeam, eBeamEnd BeamEnd)
        {
            var _profExtents = (Extents)FromBeam.getProfType().getGeomExtents();
            CS3d _CS = new CS3d();
    
            if (BeamEnd == eBeamEnd.kBeamStart)  
            {
                _CS = (CS3d)FromBeam.getSysCSStart();
               
            }
            else
            {
                _CS =(CS3d) FromBeam.getSysCSEnd();
             }

            // convert CS to profile plane
            Point3d _centreProp = new Point3d();
            Vector3d _centrePCnormal = new Vector3d();

            AstSTEELAUTOMATIONLib.IPoint3d _centreRef;
            AstSTEELAUTOMATIONLib.IVector3d _normalRef;
            FromBeam.getRefAxisWCS(eProfRefAxis.kSysSys, out _centreRef, out _normalRef);
            _centrePCnormal = (Vector3d)_normalRef;
            _centreProp = (Point3d)_centreRef;
            plane plane1;

            plane1 = new plane();
            plane1.CreateFromPointAndNormal(_CS.Origin, _centrePCnormal);
            _centreProp.orthoProject(plane1);
            _CS.Origin = _centreProp;
            _CS.ChangeCS2XY();

            Point3d _corner = new Point3d();
            Vector3d _cornerRel = new Vector3d();
            // make the corners
            Point3dArray corners = new DSCGEOMCOMLib.Point3dArray();

            // TopLeft

            _corner = _CS.Origin;
            _cornerRel.setFromPoint(_profExtents.MinPoint);
            _cornerRel.TransformBy(_CS.Matrix3d);
            _corner.Add(_cornerRel);
            corners.Add(_corner);

            // TopRight
            _corner = _CS.Origin;
            // Mixes max x with min y and sets z to zero, so only the profile's x and y extents
            // place the corner.
            _cornerRel.Create(_profExtents.MaxPoint.x, _profExtents.MinPoint.y, 0);
            _cornerRel.TransformBy(_CS.Matrix3d);
            _corner.Add(_cornerRel);
            corners.Add(_corner);

            // Bottom right
            _cornerRel.setFromPoint(_profExtents.MaxPoint);
            _cornerRel.TransformBy(_CS.Matrix3d);
            _corner = _CS.Origin;
            _corner.Add(_cornerRel);
            corners.Add(_corner);
            // Bottom left
            _corner = _CS.Origin;
            _cornerRel.Create(_profExtents.MinPoint.x, _profExtents.MaxPoint.y, 0);
            _cornerRel.TransformBy(_CS.Matrix3d);
            _corner.Add(_cornerRel);
            corners.Add(_corner);

            return corners;
        }
        /// <summary>
        /// For mirrored cross-sections, compares X with Y×Z and negates X in place when they
        /// disagree, returning true only then. For example, X (1,0,0), Y (0,1,0) and Z (0,0,-1)
        /// give Y×Z (-1,0,0), so X becomes (-1,0,0). Unmirrored beams return false and leave BeamCS
        /// untouched.
        /// </summary>
        public static Boolean SetMirrCS(IBeam FromBeam, ref CS3d BeamCS)
        {
           
            Boolean Result;
            //+ mirroring the beam cs
            //+ Mangling the CS if the  beam is mirrored
            if (FromBeam.CrossSectionMirrored)
            {
                Vector3d _beamX = new Vector3d();
                _beamX= BeamCS.XAxis;
                _beamX.Normalize();
                Vector3d _XAxis = BeamCS.YAxis.CrossProduct(BeamCS.ZAxis);
                _XAxis.Normalize();
                if (!_XAxis.IsCodirectionalWith(_beamX))
                {
                    _beamX.Multiply(-1);
                    BeamCS.XAxis = _beamX;
                    Result= true;
                }
                else
                {
                    Result= false;
                }
            }
            else
            {
                Result= false;
            }
            // Compare the X axis components and see if they are the same direction and if not flip flop
            return Result;
        }
    }
}
