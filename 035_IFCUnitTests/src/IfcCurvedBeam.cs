/*
 * Runs IFC export checks on curved steel beams as step machines. Each test method is called once
 * per step with nCurrStep and returns the step to run next. This keeps modelling, the host
 * commands queued with SendStringToExecute (mirror and export) and the reading back of the
 * exported file in separate calls. Static fields carry the expected start point, directions,
 * angle, cut planes and feature points from the build step, through the mirror step, to the
 * checking step. Three methods loop six beam layouts against five mirror operations, clearing the
 * model between runs. One method only checks that the plain export writes no beam element at all.
 */
using Autodesk.AdvanceSteel.ConstructionTypeLibrary;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADLink.DatabaseServices;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using IFC2X3;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Autodesk.AutoCAD.ApplicationServices.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using IFCPlugin;
using Utilities = IFCUnitTests.Utilities;

namespace IFCUnitTests
{
    /// <summary>
    /// Expected values live in static fields rather than locals because each step is a separate
    /// call, and locals would not survive from the build step to the check step.
    /// </summary>
    [TestClass]
    public class IfcCurvedBeam
    {

        /// <summary>
        /// Every step and every test exports to this one file name in the temp folder and reads it
        /// back, so each export overwrites the output of the previous run.
        /// </summary>
        const string _ifFileName = "test_mirr.ifc";
        static string _tempPath = "";
        /// <summary>
        /// Comparison tolerance; its EqualPoint bounds the radius, hole-axis and notch-vertex
        /// distances in the feature test, and the whole object goes to MatchPlanes.
        /// </summary>
        static Tol _tol = new Tol(0.01, 0.01); 
        /// <summary>
        /// Layout selector for step 1, running from 0 to 5; the default step advances it each time
        /// the mirror counter wraps past 4.
        /// </summary>
        static int _nBeamType = 0;
        /// <summary>
        /// Mirror selector for step 2: 0 exports the beam unmirrored, and 1 to 4 each reflect the
        /// whole model in one plane before export.
        /// </summary>
        static int _nOperation = 0;
        /// <summary>
        /// Reset to false in step 1 and toggled once in step 2 for operations 1 to 4; step 3 uses
        /// it to choose between _vStartOut and its negation as the expected start direction.
        /// </summary>
        static bool _bMirrored = false;
        /// <summary>
        /// Expected beam start in world coordinates, after any eccentricity or offset shift in step
        /// 1 and any mirror in step 2; step 3 checks it as the placement origin.
        /// </summary>
        static Point3d _ptStart = null;
        static Point3d _ptEnd = null;
        /// <summary>
        /// Third arc point; step 1 shifts it with the offsets, but step 2 does not mirror it and
        /// step 3 never reads it.
        /// </summary>
        static Point3d _ptOnArc = null;
        /// <summary>
        /// Arc tangent at the start point, reversed in step 1, so it points away from the rest of
        /// the arc.
        /// </summary>
        static Vector3d _vStartOut = null;
        /// <summary>
        /// Holds the arc plane normal first. After step 1 it holds normal × _vStartOut, the second
        /// direction that step 3 passes to the placement check.
        /// </summary>
        static Vector3d _vNorm = null;
        /// <summary>
        /// Expected shortening planes in world coordinates, in the order they were added to the
        /// beam; step 2 reflects them together with the model.
        /// </summary>
        static Plane[] _planes = null;
        /// <summary>
        /// Included angle of the three-point arc as CircArc3d reports it. Layout 0, for example, is
        /// a half circle.
        /// </summary>
        static double _dAngle = 0;
        /// <summary>
        /// Radius of the drilled hole; AddHole receives twice this value as the diameter, e.g. 16
        /// for radius 8.
        /// </summary>
        static double _dHoleFeatRadius = 0;
        /// <summary>
        /// Point the hole axis must pass through. Step 3 accepts an exported hole whose extrusion
        /// line lies within EqualPoint of it, whatever the depth along that line.
        /// </summary>
        static Point3d _ptHoleFeatPosition = null;
        /// <summary>
        /// Vertex count of each notch contour in the current layout. The exported closed polyline
        /// must hold exactly one point more than this.
        /// </summary>
        static int _polyNumSegments = 0;
        /// <summary>
        /// A contour vertex shared by every notch of the layout, so one point can be searched for
        /// in each exported notch outline.
        /// </summary>
        static Point3d _ptFeatPosition = null;

        [ClassInitialize]
        public static void ClassInit(TestContext tc)
        {
            // Read once per class; GetIFCFileName prefixes the export file name with this folder.
            _tempPath = System.IO.Path.GetTempPath();
        }

        [ClassCleanup]
        public void ClassCleanup()
        {
            // Drops any IFC instances still held by the reader after the class finishes.
            EbInstanceModel.EarlyBindingInstanceModel.Reset();
        }

        [TestInitialize]
        public void TestInitialize()
        {
            // Clears read instances and resets both loop counters and the mirror flag, so a test
            // method starts at layout 0 with no mirror, then opens the "model_mm" test model.
            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            _nBeamType = 0;
            _nOperation = 0;
            _bMirrored = false;
            Utilities.OpenTestModel("model_mm");
            
        }

        [TestCleanup]
        public void TestCleanup()
        {
            // Undoes TestInitialize: frees the read IFC instances, removes the objects created by
            // the test and closes the model.
            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            Utilities.Cleanup();
            Utilities.CloseCurrentModel();
        }


        /// <summary>
        /// Three-step check on the IFCExport command. Step 0 builds one curved ST beam, step 1
        /// queues the export, and step 2 reads the file and expects no beam or member. Any other
        /// step number just returns itself plus one.
        /// </summary>
        [TestMethod]
        public int Ifc_FV_CurvedBeamsNotExported(int nCurrStep)
        {
            switch (nCurrStep)
            {
                case 0:
                    // Start, end and on-arc point lie on a half circle of radius 500 centred at
                    // (550, 200, 100) in the plane z = 100; each point is exactly 500 from that
                    // centre.
                    Point3d ptStart = new Point3d(50, 200, 100);
                    Point3d ptEnd = new Point3d(1050, 200, 100);
                    Point3d ptOnArc = new Point3d(550, 700, 100);
                    // Built with the world Z axis as normal and profile rotation 0. The id goes
                    // unused because step 2 only counts exported elements.
                    ObjectId curvedBeamId = BuildCurvedBeam(ptStart, ptEnd, ptOnArc, Vector3d.kZAxis, 0, "AISC 14.1 ST#@§@#ST 12X45");
                    break;
                case 1:
                    // The command string is queued and runs only after this call returns, which is
                    // why the file is read in the next step and not here.
                    Application.DocumentManager.MdiActiveDocument.SendStringToExecute("IFCExport " + GetIFCFileName() + " metric ", false, false, true);
                    break;
                case 2:
                    // Reset before Read so that instances from an earlier file cannot be counted
                    // with this one.
                    EbInstanceModel.EarlyBindingInstanceModel.Reset();
                    EbInstanceModel.EarlyBindingInstanceModel.Read(GetIFCFileName());

                    // A curved beam could appear as IfcBeam or IfcMember. IfcMember is queried
                    // only when no IfcBeam exists, so the count below covers whichever type was
                    // written.
                    IDictionary<uint, EbInstanceModel.P21Instance> lstInstances = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
                    if (lstInstances.Count == 0)
                    {
                        lstInstances = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcMember");
                    }
                    Assert.AreEqual(0, lstInstances.Count); // for the time being curved beam are not exported
                    // -1 makes the increment below return 0, which marks the end of this method's
                    // steps.
                    nCurrStep = -1;
                    break;
            }

            return ++nCurrStep;
        }

        /// <summary>
        /// Checks the exported placement and revolution angle of curved beams without features.
        /// Step 0 does nothing. Step 1 builds the layout chosen by _nBeamType and records the
        /// expected geometry. Step 2 queues the mirror chosen by _nOperation and then IFCExportCV.
        /// Step 3 reads and asserts. Any higher step advances the counters. Six layouts times five
        /// operations give 30 runs before 0 is returned.
        /// </summary>
        [TestMethod]
        public int Ifc_CV_ExportCrvBeams_NoFeats_Mirr(int nCurrStep)
        {
            switch (nCurrStep)
            {
                // Every layout starts at (50, 200, 100); only the end point, the on-arc point, the
                // offsets and the profile string vary.
                case 1:
                    _ptStart = new Point3d(50, 200, 100);
                    switch (_nBeamType)
                    {
                        case 0:
                            _bMirrored = false;
                            _ptEnd = new Point3d(1050, 200, 100);
                            _ptOnArc = new Point3d(550, 700, 100);
                            // An arc through the same three points yields the expected tangent,
                            // normal and included angle without reading anything back from the
                            // created beam.
                            CircArc3d curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            // Negating the tangent makes the expected start direction point out of
                            // the beam end rather than along the arc.
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            // Layout 0 is the half circle also used by the IFCExport test, with an
                            // ST profile and no offsets.
                            ObjectId curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 ST#@§@#ST 12X45");
                            break;
                        case 1:
                            _bMirrored = false;
                            // Layout 1 lies in the plane x = 50: the ends are 1000 apart in Y at z
                            // = 100, and the arc bulges up to z = 400 midway.
                            _ptEnd = new Point3d(50, 1200, 100);
                            _ptOnArc = new Point3d(50, 700, 400);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 C Channel#@§@#ChannelsC10X15.3");
                            break;
                        case 2:
                            _bMirrored = false;
                            // Layout 2 lies in the plane y = 200: an arch along X from x = 50 to x
                            // = 950, rising through z = 700.
                            _ptEnd = new Point3d(950, 200, 100);
                            _ptOnArc = new Point3d(450, 200, 700);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4");
                            break;
                        case 3:
                            _bMirrored = false;
                            // Layout 3 runs between points that differ in all three coordinates.
                            // The normal (end − start) × (onArc − start) = (110000, −210000,
                            // 80000) has no zero component, so the arc plane is oblique to every
                            // world axis.
                            _ptEnd = new Point3d(350, 700, 1000);
                            _ptOnArc = new Point3d(-50, 300, 500);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4");
                            break;
                        case 4:
                            _bMirrored = false;
                            _ptEnd = new Point3d(1050, 200, 100);
                            _ptOnArc = new Point3d(550, 700, 100);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            // Layout 4 repeats the layout 0 arc with eccentricity (100, 200). The
                            // returned coordinate system is not used; the expected points move by
                            // (−100, 0, −200) instead.
                            Vector2d vEccentricity = new Vector2d(100, 200);
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, vEccentricity, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4", out Matrix3d csrv);
                            Vector3d vMove = new Vector3d(-vEccentricity.x, 0, -vEccentricity.y);
                            // Example: the start (50, 200, 100) becomes (−50, 200, −100), and the
                            // end (1050, 200, 100) becomes (950, 200, −100).
                            _ptStart += vMove;
                            _ptEnd += vMove;
                            _ptOnArc += vMove;
                            break;
                        case 5:
                            _bMirrored = false;
                            _ptEnd = new Point3d(50, 1200, 100);
                            _ptOnArc = new Point3d(50, 700, 400);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            // Layout 5 repeats the layout 1 arc with profile rotation 27 and
                            // offsets (50, −200). The overload returns the beam's coordinate
                            // system, because the offsets are measured along its axes.
                            double flangeN = 27;
                            Vector2d vOffset = new Vector2d(50, -200);
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, flangeN, vOffset, "AISC 14.1 C Channel#@§@#ChannelsC10X15.3", out Matrix3d csrv1);
                            // The system's Z axis replaces the arc normal for the cross product
                            // below. Its Y and Z axes carry the offsets: 50 along Y and −200 along
                            // Z for each expected point.
                            csrv1.GetCoordSystem(out Point3d ptLoc, out Vector3d vX, out Vector3d vY, out Vector3d vZ);
                            _vNorm = vZ;
                            _ptStart += vOffset.x * vY;
                            _ptStart += vOffset.y * vZ;
                            _ptEnd += vOffset.x * vY;
                            _ptEnd += vOffset.y * vZ;
                            _ptOnArc += vOffset.x * vY;
                            _ptOnArc += vOffset.y * vZ;
                            break;
                        default:
                            return ++nCurrStep;
                    }
                    if (null != _vNorm)
                    {
                        // Turns the stored normal into the second expected direction,
                        // perpendicular to both the normal and the start direction. For layout 5
                        // the normal used is the beam system's Z axis.
                        _vNorm = _vNorm.CrossProduct(_vStartOut);
                    }
                    break;
                case 2:
                    // Stays null for operation 0. The unmirrored model is then exported and the
                    // expected values are left unchanged.
                    Matrix3d matMirr = null;
                    switch (_nOperation)
                    {
                        case 0:
                            break;
                        case 1:
                            // Plane y = 300 matches the mirror line from (0,300) to (100,300). The
                            // command selects all objects, and the trailing y answers the
                            // erase-source prompt so only the mirrored beam remains. Example: the
                            // start (50, 200, 100) maps to (50, 400, 100).
                            matMirr = Matrix3d.GetMirroring(new Plane(new Point3d(0, 300, 0), Vector3d.kYAxis));
                            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,300 100,300 y ", false, false, true);
                            _bMirrored = !_bMirrored;
                            break;
                        case 2:
                            // Plane x = 0 matches the vertical mirror line from (0,0) to (0,100);
                            // the start (50, 200, 100) maps to (−50, 200, 100).
                            matMirr = Matrix3d.GetMirroring(new Plane(Point3d.kOrigin, Vector3d.kXAxis));
                            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,0 0,100 y ", false, false, true);
                            _bMirrored = !_bMirrored;
                            break;
                        case 3:
                            // A 3D mirror defined by three points of the plane z = −300, so the
                            // beam flips in Z: z maps to −600 − z, taking the layouts' z = 100 to
                            // z = −700.
                            matMirr = Matrix3d.GetMirroring(new Plane(new Point3d(0,0,-300), Vector3d.kZAxis));
                            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _3dmirror 0,0,-300 100,0,-300 0,100,-300 y ", false, false, true);
                            _bMirrored = !_bMirrored;
                            break;
                        case 4:
                            {
                                // The mirror line from (0,0) to (200,100) has direction (2,1,0).
                                // The vertical plane through the origin with normal (−1,2,0)
                                // contains it, since (2,1,0)·(−1,2,0) = 0. Example: the start (50,
                                // 200, 100) maps to (190, −80, 100).
                                matMirr = Matrix3d.GetMirroring(new Plane(new Point3d(0,0,0), new Vector3d(-1,2,0)));
                                Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,0 200,100 y ", false, false, true);
                                _bMirrored = !_bMirrored;
                                break;
                            }
                        default:
                            // The default step wraps the counter to 0 once it passes 4, so this
                            // branch fails the test only if the counter is changed elsewhere.
                            Assert.IsTrue(false);
                            break;
                    }
                    // Reflects the expected start and both directions with the same matrix the
                    // command applies to the model, so step 3 compares like with like.
                    if (null != matMirr)
                    {
                        _ptStart.TransformBy(matMirr);
                        _ptEnd.TransformBy(matMirr);
                        _vNorm.TransformBy(matMirr);
                        _vStartOut.TransformBy(matMirr);
                    }
                    // Queued after the mirror, so the export runs on the mirrored model; the file
                    // is read in the next step.
                    Application.DocumentManager.MdiActiveDocument.SendStringToExecute("IFCExportCV " + GetIFCFileName() + " metric ", false, false, true);
                    break;
                case 3:
                    // Reset first so that only instances from this run's file are examined.
                    EbInstanceModel.EarlyBindingInstanceModel.Reset();
                    EbInstanceModel.EarlyBindingInstanceModel.Read(GetIFCFileName());
                    IDictionary<uint, EbInstanceModel.P21Instance> lstInstances = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
                    if (lstInstances.Count == 0)
                    {
                        lstInstances = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcMember");
                    }
                    // Exactly one beam element must be present, and it must be a building element
                    // so that its ObjectPlacement can be read.
                    Assert.IsTrue(lstInstances.Count == 1);
                    Assert.IsTrue(lstInstances.Values.First() is IfcBuildingElement);
                    IfcBuildingElement ifcBeam = lstInstances.Values.First() as IfcBuildingElement;
                    // The placement is checked against the expected start. In a mirrored model the
                    // direction passed is −_vStartOut, i.e. the reflected reversed tangent negated
                    // once more; _vNorm is passed unchanged.
                    IFCUtilities.TestIFCLocalPlacement3D(_ptStart, _bMirrored ? -_vStartOut : _vStartOut, _vNorm, ifcBeam.ObjectPlacement);
                    // The included angle is divided by GeometryUtils.PIDIV180 before comparison
                    // with the revolution angle exported for the beam.
                    IFCUtilities.TestRevolutionAngle(_dAngle / GeometryUtils.PIDIV180, ifcBeam);
                    break;
                // Step 0 only returns 1. Later runs re-enter at step 1 directly from the default
                // step.
                case 0:
                    break;
                default:
                    {
                        bool bexit = false;
                        // Reached at step 4. Example: after layout 2 with operation 4, the counter
                        // becomes 5, wraps to 0, and layout 3 is built next. After layout 5 with
                        // operation 4, bexit ends the method.
                        _nOperation++;
                        if (_nOperation > 4)
                        {
                            _nOperation = 0;
                            _nBeamType++;
                            if (_nBeamType > 5)
                            {
                                bexit = true;
                            }
                        }
                        if (bexit)
                        {
                            // −1 makes the method return 0 once all 30 layout and mirror
                            // combinations have run.
                            nCurrStep = -1;
                        }
                        else
                        {
                            nCurrStep = 0;
                            // Removes the beam of the finished run so the next build starts from
                            // an empty model; nCurrStep 0 makes the return value 1.
                            Utilities.Cleanup();
                        }
                        break;
                    }
            }

            return ++nCurrStep;
        }

        /// <summary>
        /// Uses the same step scheme and 30 runs as the no-feature test, but each layout also gets
        /// shortening planes at its start, its end or both. Step 3 checks the exported cut planes
        /// against the mirrored expected planes instead of placement and angle.
        /// </summary>
        [TestMethod]
        public int Ifc_CV_ExportCrvBeams_Shorts_Mirr(int nCurrStep)
        {
            switch (nCurrStep)
            {
                case 1:
                    _ptStart = new Point3d(50, 200, 100);
                    switch (_nBeamType)
                    {
                        case 0:
                            _bMirrored = false;
                            _ptEnd = new Point3d(1050, 200, 100);
                            _ptOnArc = new Point3d(550, 700, 100);
                            CircArc3d curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            ObjectId curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 ST#@§@#ST 12X45");
                            // Layout 0 gets one start cut through the start point itself, facing
                            // −X. _planes keeps the planes in the order they were added.
                            Plane pl = new Plane(new Point3d(50, 200, 100), -Vector3d.kXAxis);
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl);
                            _planes = new Plane[] { pl };
                            break;
                        case 1:
                            _bMirrored = false;
                            _ptEnd = new Point3d(50, 1200, 100);
                            _ptOnArc = new Point3d(50, 700, 400);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 C Channel#@§@#ChannelsC10X15.3");
                            // A start cut facing −Y through the start point and an end cut facing
                            // +Y through the end point (50, 1200, 100).
                            Plane pl1 = new Plane(new Point3d(50, 200, 100), -Vector3d.kYAxis);
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl1);
                            Plane pl2 = new Plane(new Point3d(50, 1200, 100), Vector3d.kYAxis);
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kEnd, pl2);
                            _planes = new Plane[] { pl1, pl2 };
                            break;
                        case 2:
                            _bMirrored = false;
                            _ptEnd = new Point3d(950, 200, 100);
                            _ptOnArc = new Point3d(450, 200, 700);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4");
                            // Two start cuts through (100, 200, 100) whose normals differ only in
                            // the sign of Y, plus one end cut through (1000, 200, 100) with normal
                            // (1, 0, −2): three expected planes.
                            Plane pl11 = new Plane(new Point3d(100, 200, 100), new Vector3d(-1, -1, -1));
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl11);
                            Plane pl12 = new Plane(new Point3d(100, 200, 100), new Vector3d(-1, 1, -1));
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl12);
                            Plane pl21 = new Plane(new Point3d(1000, 200, 100), new Vector3d(1, 0, -2));
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kEnd, pl21);                            
                            _planes = new Plane[] { pl11, pl12, pl21 };                            
                            break;
                        case 3:
                            _bMirrored = false;
                            _ptEnd = new Point3d(350, 700, 1000);
                            _ptOnArc = new Point3d(-50, 300, 500);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4");
                            // The layout 3 ends sit at z = 100 and z = 1000; the cuts at z = 300
                            // facing −Z and at z = 900 facing +Z trim both ends.
                            Plane pl31 = new Plane(new Point3d(50, 200, 300), -Vector3d.kZAxis);
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl31);
                            Plane pl32 = new Plane(new Point3d(350, 700, 900), Vector3d.kZAxis);
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kEnd, pl32);
                            _planes = new Plane[] { pl31, pl32 };
                            break;
                        case 4:
                            _bMirrored = false;
                            _ptEnd = new Point3d(1050, 200, 100);
                            _ptOnArc = new Point3d(550, 700, 100);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            Vector2d vEccentricity = new Vector2d(100, 200);
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, vEccentricity, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4", out Matrix3d csrv);
                            Vector3d vMove = new Vector3d(-vEccentricity.x, 0, -vEccentricity.y);
                            _ptStart += vMove;
                            _ptEnd += vMove;
                            _ptOnArc += vMove;
                            // These planes are given in world coordinates; the start plane passes
                            // through the original (50, 200, 100), not the eccentricity-shifted
                            // start.
                            Plane pl41 = new Plane(new Point3d(50, 200, 100), new Vector3d(-2, -1, -0.5));
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl41);
                            Plane pl42 = new Plane(new Point3d(1000, 200, 100), new Vector3d(1, -1, 0));
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kEnd, pl42);                            
                            _planes = new Plane[] { pl41, pl42 };
                            break;
                        case 5:
                            _bMirrored = false;
                            _ptEnd = new Point3d(50, 1200, 100);
                            _ptOnArc = new Point3d(50, 700, 400);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            double flangeN = 27;
                            Vector2d vOffset = new Vector2d(50, -200);
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, flangeN, vOffset, "AISC 14.1 C Channel#@§@#ChannelsC10X15.3", out Matrix3d csrv1);
                            csrv1.GetCoordSystem(out Point3d ptLoc, out Vector3d vX, out Vector3d vY, out Vector3d vZ);
                            _vNorm = vZ;
                            _ptStart = _ptStart + vOffset.x * vY + vOffset.y * vZ;
                            _ptEnd = _ptEnd + vOffset.x * vY + vOffset.y * vZ;
                            _ptOnArc = _ptOnArc + vOffset.x * vY + vOffset.y * vZ;
                            // Two start cuts share the point (50, 200, −100) with normals mirrored
                            // in Y. The end cut passes through (50, 1100, −100) with normal (1, 0,
                            // −2).
                            Plane pl51 = new Plane(new Point3d(50, 200, -100), new Vector3d(-1, -1, -1));
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl51);
                            Plane pl52 = new Plane(new Point3d(50, 200, -100), new Vector3d(-1, 1, -1));
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl52);
                            Plane pl53 = new Plane(new Point3d(50, 1100, -100), new Vector3d(1, 0, -2));
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kEnd, pl53);                            
                            _planes = new Plane[] { pl51, pl52, pl53 };
                            break;
                        default:
                            return ++nCurrStep;
                    }
                    if (null != _vNorm)
                    {
                        // Same cross product as in the no-feature test; for layout 5 it uses the
                        // beam system's Z axis.
                        _vNorm = _vNorm.CrossProduct(_vStartOut);
                    }
                    break;
                case 2:
                    Matrix3d matMirr = null;
                    switch (_nOperation)
                    {
                        case 0:
                            break;
                        case 1:
                            matMirr = Matrix3d.GetMirroring(new Plane(new Point3d(0, 300, 0), Vector3d.kYAxis));
                            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,300 100,300 y ", false, false, true);
                            _bMirrored = !_bMirrored;
                            break;
                        case 2:
                            matMirr = Matrix3d.GetMirroring(new Plane(Point3d.kOrigin, Vector3d.kXAxis));
                            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,0 0,100 y ", false, false, true);
                            _bMirrored = !_bMirrored;
                            break;
                        case 3:
                            matMirr = Matrix3d.GetMirroring(new Plane(new Point3d(0, 0, -300), Vector3d.kZAxis));
                            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _3dmirror 0,0,-300 100,0,-300 0,100,-300 y ", false, false, true);
                            _bMirrored = !_bMirrored;
                            break;
                        case 4:
                            {
                                matMirr = Matrix3d.GetMirroring(new Plane(new Point3d(0, 0, 0), new Vector3d(-1, 2, 0)));
                                Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,0 200,100 y ", false, false, true);
                                _bMirrored = !_bMirrored;
                                break;
                            }
                        default:
                            Assert.IsTrue(false);
                            break;
                    }
                    if (null != matMirr)
                    {
                        _ptStart.TransformBy(matMirr);
                        _ptEnd.TransformBy(matMirr);
                        _vNorm.TransformBy(matMirr);
                        _vStartOut.TransformBy(matMirr);
                        // Each expected plane is reflected with the model so it can be compared
                        // with the cut planes the mirrored beam exports.
                        foreach (Plane pl in _planes)
                        {
                            pl.TransformBy(matMirr);
                        }
                    }
                    // The export runs on the model as left by the mirror command, or unmirrored
                    // for operation 0.
                    Application.DocumentManager.MdiActiveDocument.SendStringToExecute("IFCExportCV " + GetIFCFileName() + " metric ", false, false, true);
                    break;
                case 3:
                    EbInstanceModel.EarlyBindingInstanceModel.Reset();
                    EbInstanceModel.EarlyBindingInstanceModel.Read(GetIFCFileName());
                    IDictionary<uint, EbInstanceModel.P21Instance> lstInstances = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
                    if (lstInstances.Count == 0)
                    {
                        lstInstances = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcMember");
                    }
                    Assert.IsTrue(lstInstances.Count == 1);
                    Assert.IsTrue(lstInstances.Values.First() is IfcBuildingElement);
                    IfcBuildingElement ifcBeam = lstInstances.Values.First() as IfcBuildingElement;
                    // GetMatrix3d turns the beam's ObjectPlacement into a matrix. The cut planes
                    // read from the beam are moved by it into world coordinates, where _planes is
                    // kept.
                    Matrix3d ifcMat = IFCUtilities.GetMatrix3d(ifcBeam.ObjectPlacement);
                    Plane[] planesSh = IFCUtilities.GetCutPlanes(ifcBeam);
                    // When GetCutPlanes returns null the loop is skipped, and null goes to
                    // MatchPlanes as is.
                    if (null != planesSh)
                    {
                        foreach (Plane pl in planesSh)
                        {
                            pl.TransformBy(ifcMat);
                        }
                    }
                    // The expected and exported planes are compared within _tol; this is the only
                    // assertion of the shortening test beyond the element count.
                    Assert.IsTrue(IFCUtilities.MatchPlanes(_planes, planesSh, _tol));
                    break;
                case 0:
                    break;
                default:
                    {
                        bool bexit = false;
                        // Same counter advance and model cleanup as in the no-feature test; 0 is
                        // returned after layout 5 with operation 4.
                        _nOperation++;
                        if (_nOperation > 4)
                        {
                            _nOperation = 0;
                            _nBeamType++;
                            if (_nBeamType > 5)
                            {
                                bexit = true;
                            }
                        }
                        if (bexit)
                        {
                            nCurrStep = -1;
                        }
                        else
                        {
                            nCurrStep = 0;
                            Utilities.Cleanup();
                        }
                        break;
                    }
            }

            return ++nCurrStep;
        }

        /// <summary>
        /// Extends the shortening test with features. Each layout gets one start cut and either one
        /// polyline notch plus one round hole (layouts 0 to 2) or two notches (layouts 3 to 5).
        /// Step 3 also requires exactly two openings, checking a hole by radius and axis and a
        /// notch by vertex count and the shared vertex.
        /// </summary>
        [TestMethod]
        public int Ifc_CV_ExportCrvBeams_Feats_Short_Mirr(int nCurrStep)
        {
            switch (nCurrStep)
            {
                case 1:
                    _ptStart = new Point3d(50, 200, 100);
                    switch (_nBeamType)
                    {
                        case 0:
                            _bMirrored = false;
                            _ptEnd = new Point3d(1050, 200, 100);
                            _ptOnArc = new Point3d(550, 700, 100);
                            CircArc3d curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            ObjectId curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 ST#@§@#ST 12X45");
                            Plane pl = new Plane(new Point3d(50, 200, 100), -Vector3d.kXAxis);
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl);
                            _planes = new Plane[] { pl };
                            // A closed triangular notch contour at z = 30 that starts at
                            // _ptFeatPosition, with one default VertexInfo per vertex.
                            _ptFeatPosition = new Point3d(880, 495, 30);
                            Polyline3d poly = new Polyline3d(new Point3d[] { _ptFeatPosition, new Point3d(910, 495, 30), new Point3d(900, 515, 30) }, new VertexInfo[] { new VertexInfo(), new VertexInfo(), new VertexInfo() }, true, true);
                            IFCUtilities.AddMultiContourNotch(curvedBeamId, poly);
                            _polyNumSegments = 3;
                            // The hole matrix is a pure translation to (200, 500, 31), so its axes
                            // stay parallel to the world axes; radius 8 gives diameter 16.
                            _ptHoleFeatPosition = new Point3d(200, 500, 31);
                            Matrix3d matHoleFeat = Matrix3d.GetTranslation(_ptHoleFeatPosition.AsVector());
                            _dHoleFeatRadius = 8;
                            IFCUtilities.AddHole(curvedBeamId, matHoleFeat, 2 * _dHoleFeatRadius);
                            break;
                        case 1:
                            _bMirrored = false;
                            _ptEnd = new Point3d(50, 1200, 100);
                            _ptOnArc = new Point3d(50, 700, 400);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 C Channel#@§@#ChannelsC10X15.3");
                            Plane pl1 = new Plane(new Point3d(50, 200, 100), -Vector3d.kYAxis);
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl1);
                            _planes = new Plane[] { pl1 };
                            // The notch lies in the plane x = 50, the plane of the layout 1 arc.
                            // The hole goes to (50, 1095, 240) with diameter 18.
                            _ptFeatPosition = new Point3d(50, 230, 170);
                            Polyline3d poly1 = new Polyline3d(new Point3d[] { _ptFeatPosition, new Point3d(50, 270, 175), new Point3d(50, 250, 185) }, new VertexInfo[] { new VertexInfo(), new VertexInfo(), new VertexInfo() }, true, true);
                            IFCUtilities.AddMultiContourNotch(curvedBeamId, poly1);
                            _polyNumSegments = 3;
                            _ptHoleFeatPosition = new Point3d(50, 1095, 240);
                            Matrix3d matHoleFeat1 = Matrix3d.GetTranslation(_ptHoleFeatPosition.AsVector());
                            _dHoleFeatRadius = 9;
                            IFCUtilities.AddHole(curvedBeamId, matHoleFeat1, 2 * _dHoleFeatRadius);
                            break;
                        case 2:
                            _bMirrored = false;
                            _ptEnd = new Point3d(950, 200, 100);
                            _ptOnArc = new Point3d(450, 200, 700);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4");
                            Plane pl11 = new Plane(new Point3d(100, 200, 100), new Vector3d(-1, -1, -1));
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl11);
                            _planes = new Plane[] { pl11 };  
                            // A triangular notch in the plane y = 176; _ptFeatPosition is its
                            // first vertex.
                            _ptFeatPosition = new Point3d(974, 176, 168);
                            Polyline3d poly2 = new Polyline3d(new Point3d[] { _ptFeatPosition, new Point3d(1004, 176, 152), new Point3d(997, 176, 192) }, new VertexInfo[] { new VertexInfo(), new VertexInfo(), new VertexInfo() }, true, true);
                            IFCUtilities.AddMultiContourNotch(curvedBeamId, poly2);
                            _polyNumSegments = 3;
                            _ptHoleFeatPosition = new Point3d(210, 186, 640);
                            // The hole's system takes world Y as its Z axis (the fourth argument)
                            // and builds the other two axes from a perpendicular of it, so this
                            // hole is oriented along Y rather than Z.
                            Vector3d vx = Vector3d.kYAxis;
                            Vector3d vy = vx.GetPerpVector();
                            Matrix3d matHoleFeat11 = new Matrix3d();
                            matHoleFeat11.SetCoordSystem(_ptHoleFeatPosition, vy, vx.CrossProduct(vy), vx);
                            _dHoleFeatRadius = 9;
                            IFCUtilities.AddHole(curvedBeamId, matHoleFeat11, 2 * _dHoleFeatRadius);
                            break;
                        case 3:
                            _bMirrored = false;
                            _ptEnd = new Point3d(350, 700, 1000);
                            _ptOnArc = new Point3d(-50, 300, 500);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4");
                            Plane pl31 = new Plane(new Point3d(50, 200, 300), -Vector3d.kZAxis);
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl31);
                            _planes = new Plane[] { pl31 };
                            // Layout 3 has no hole. Two triangular notches share _ptFeatPosition,
                            // as the second vertex of one and the first of the other, so step 3
                            // finds it in both outlines. The hole fields keep the previous
                            // layout's values and are not read.
                            _ptFeatPosition = new Point3d(-8.39, 363.698, 685.779);
                            Polyline3d poly3 = new Polyline3d(new Point3d[] { new Point3d(-38.575, 362.42, 723.928), _ptFeatPosition, new Point3d(-17.006, 380.121, 740.735) }, new VertexInfo[] { new VertexInfo(), new VertexInfo(), new VertexInfo() }, true, true);
                            IFCUtilities.AddMultiContourNotch(curvedBeamId, poly3);
                            _polyNumSegments = 3;
                            Polyline3d poly4 = new Polyline3d(new Point3d[] { _ptFeatPosition, new Point3d(-42.78, 386.39, 660.03), new Point3d(-17.54, 394.33, 646.19) }, new VertexInfo[] { new VertexInfo(), new VertexInfo(), new VertexInfo() }, true, true);
                            IFCUtilities.AddMultiContourNotch(curvedBeamId, poly4);
                            break;
                        case 4:
                            _bMirrored = false;
                            _ptEnd = new Point3d(1050, 200, 100);
                            _ptOnArc = new Point3d(550, 700, 100);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            Vector2d vEccentricity = new Vector2d(100, 200);
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, 0, vEccentricity, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4", out Matrix3d csrv);
                            Vector3d vMove = new Vector3d(-vEccentricity.x, 0, -vEccentricity.y);
                            _ptStart += vMove;
                            _ptEnd += vMove;
                            _ptOnArc += vMove;
                            Plane pl41 = new Plane(new Point3d(50, 350, 300), new Vector3d(-1, -3, 0));
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl41);
                            _planes = new Plane[] { pl41 };  
                            // Two four-vertex notches in the plane z = −75.77 share
                            // _ptFeatPosition; the vertex count of 4 applies to both.
                            _ptFeatPosition = new Point3d(1140.380, 296.95, -75.77);
                            Polyline3d poly5 = new Polyline3d(new Point3d[] { new Point3d(1174.09, 340.71, -75.77), new Point3d(1132.140, 395.27, -75.77), _ptFeatPosition, new Point3d(1177.24, 306.99, -75.77) }, new VertexInfo[] { new VertexInfo(), new VertexInfo(), new VertexInfo(), new VertexInfo() }, true, true);
                            IFCUtilities.AddMultiContourNotch(curvedBeamId, poly5);
                            _polyNumSegments = 4;
                            Polyline3d poly6 = new Polyline3d(new Point3d[] { _ptFeatPosition, new Point3d(1138.492, 228.857, -75.77), new Point3d(1194.923, 216.547, -75.77), new Point3d(1195.395, 266.988, -75.77) }, new VertexInfo[] { new VertexInfo(), new VertexInfo(), new VertexInfo(), new VertexInfo() }, true, true);
                            IFCUtilities.AddMultiContourNotch(curvedBeamId, poly6);
                            break;
                        case 5:
                            _bMirrored = false;
                            _ptEnd = new Point3d(50, 1200, 100);
                            _ptOnArc = new Point3d(50, 700, 400);
                            curvedProfile = new CircArc3d(_ptStart, _ptOnArc, _ptEnd);
                            _vStartOut = curvedProfile.GetTangentVector(_ptStart).Negate();
                            _vNorm = curvedProfile.Normal;
                            _dAngle = curvedProfile.IncludedAngle;
                            double flangeN = 27;
                            Vector2d vOffset = new Vector2d(50, -200);
                            curvedBeamId = BuildCurvedBeam(_ptStart, _ptEnd, _ptOnArc, _vNorm, flangeN, vOffset, "AISC 14.1 C Channel#@§@#ChannelsC10X15.3", out Matrix3d csrv1);
                            csrv1.GetCoordSystem(out Point3d ptLoc, out Vector3d vX, out Vector3d vY, out Vector3d vZ);
                            _vNorm = vZ;
                            _ptStart = _ptStart + vOffset.x * vY + vOffset.y * vZ;
                            _ptEnd = _ptEnd + vOffset.x * vY + vOffset.y * vZ;
                            _ptOnArc = _ptOnArc + vOffset.x * vY + vOffset.y * vZ;
                            Plane pl51 = new Plane(new Point3d(50, 200, 100), -Vector3d.kYAxis);
                            IFCUtilities.AddShortening(curvedBeamId, Beam.eEnd.kStart, pl51);
                            _planes = new Plane[] { pl51 };
                            // Two triangles at z = 0 share (242, 453, 0), the third vertex of one
                            // and the second of the other.
                            _ptFeatPosition = new Point3d(242, 453, 0);
                            Polyline3d poly7 = new Polyline3d(new Point3d[] { new Point3d(182, 547, 0), new Point3d(138, 426, 0), _ptFeatPosition}, new VertexInfo[] { new VertexInfo(), new VertexInfo(), new VertexInfo() }, true, true);
                            IFCUtilities.AddMultiContourNotch(curvedBeamId, poly7);
                            _polyNumSegments = 3;
                            Polyline3d poly8 = new Polyline3d(new Point3d[] { new Point3d(462, 630, 0), _ptFeatPosition, new Point3d(491, 386, 0) }, new VertexInfo[] { new VertexInfo(), new VertexInfo(), new VertexInfo() }, true, true);
                            IFCUtilities.AddMultiContourNotch(curvedBeamId, poly8);
                            break;
                        default:
                            return ++nCurrStep;
                    }
                    if (null != _vNorm)
                    {
                        _vNorm = _vNorm.CrossProduct(_vStartOut);
                    }
                    break;
                case 2:
                    Matrix3d matMirr = null;
                    switch (_nOperation)
                    {
                        case 0:
                            break;
                        case 1:
                            matMirr = Matrix3d.GetMirroring(new Plane(new Point3d(0, 300, 0), Vector3d.kYAxis));
                            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,300 100,300 y ", false, false, true);
                            _bMirrored = !_bMirrored;
                            break;
                        case 2:
                            matMirr = Matrix3d.GetMirroring(new Plane(Point3d.kOrigin, Vector3d.kXAxis));
                            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,0 0,100 y ", false, false, true);
                            _bMirrored = !_bMirrored;
                            break;
                        case 3:
                            matMirr = Matrix3d.GetMirroring(new Plane(new Point3d(0, 0, -300), Vector3d.kZAxis));
                            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _3dmirror 0,0,-300 100,0,-300 0,100,-300 y ", false, false, true);
                            _bMirrored = !_bMirrored;
                            break;
                        case 4:
                            {
                                matMirr = Matrix3d.GetMirroring(new Plane(new Point3d(0, 0, 0), new Vector3d(-1, 2, 0)));
                                Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,0 200,100 y ", false, false, true);
                                _bMirrored = !_bMirrored;
                                break;
                            }
                        default:
                            Assert.IsTrue(false);
                            break;
                    }
                    if (null != matMirr)
                    {
                        _ptStart.TransformBy(matMirr);
                        _ptEnd.TransformBy(matMirr);
                        _vNorm.TransformBy(matMirr);
                        _vStartOut.TransformBy(matMirr);
                        // The feature reference points are reflected with the model. In layouts 3
                        // to 5 the hole point is stale, but it is still transformed harmlessly
                        // because no circular opening reads it.
                        _ptHoleFeatPosition.TransformBy(matMirr);
                        _ptFeatPosition.TransformBy(matMirr);
                        foreach (Plane pl in _planes)
                        {
                            pl.TransformBy(matMirr);
                        }
                    }
                    Application.DocumentManager.MdiActiveDocument.SendStringToExecute("IFCExportCV " + GetIFCFileName() + " metric ", false, false, true);
                    break;
                case 3:
                    EbInstanceModel.EarlyBindingInstanceModel.Reset();
                    EbInstanceModel.EarlyBindingInstanceModel.Read(GetIFCFileName());
                    IDictionary<uint, EbInstanceModel.P21Instance> lstInstances = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
                    if (lstInstances.Count == 0)
                    {
                        lstInstances = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcMember");
                    }
                    Assert.IsTrue(lstInstances.Count == 1);
                    Assert.IsTrue(lstInstances.Values.First() is IfcBuildingElement);
                    IfcBuildingElement ifcBeam = lstInstances.Values.First() as IfcBuildingElement;
                    Matrix3d ifcMat = IFCUtilities.GetMatrix3d(ifcBeam.ObjectPlacement);
                    Plane[] planesSh = IFCUtilities.GetCutPlanes(ifcBeam);
                    if (null != planesSh)
                    {
                        foreach (Plane pl in planesSh)
                        {
                            pl.TransformBy(ifcMat);
                        }
                    }
                    Assert.IsTrue(IFCUtilities.MatchPlanes(_planes, planesSh, _tol));

                    // Every layout yields exactly two openings: one notch and one hole in layouts
                    // 0 to 2, and two notches in layouts 3 to 5.
                    IDictionary<uint, EbInstanceModel.P21Instance> lstOpeningInstances = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcOpeningElement");
                    Assert.IsTrue(lstOpeningInstances.Count == 2);
                    foreach (var instance in lstOpeningInstances)
                    {
                        if (instance.Value is IfcOpeningElement)
                        {
                            IfcOpeningElement ifcOpout = instance.Value as IfcOpeningElement;
                            // Each opening must have one representation holding one extruded
                            // solid. Its swept profile type decides whether it is checked as a
                            // hole or as a notch.
                            IfcRepresentation ifcRprt = ifcOpout.Representation.Representations[0];
                            Assert.IsTrue(1 == ifcOpout.Representation.Representations.Count);
                            Assert.IsTrue(1 == ifcRprt.Items.Count);
                            Assert.IsTrue(ifcRprt.Items[0] is IfcExtrudedAreaSolid);
                            IfcExtrudedAreaSolid ifcAreaSolid = ifcRprt.Items[0] as IfcExtrudedAreaSolid;
                            if (ifcAreaSolid.SweptArea is IfcCircleProfileDef)
                            {
                                // For a hole, the circle radius must equal _dHoleFeatRadius. Its
                                // 2D centre is lifted to a line along local Z and placed with the
                                // opening's full placement. The expected point only has to lie on
                                // that line, so the depth along the extrusion is not tested.
                                IfcCircleProfileDef profileIfc = ifcAreaSolid.SweptArea as IfcCircleProfileDef;
                                Assert.AreEqual(_dHoleFeatRadius, profileIfc.Radius, _tol.EqualPoint);
                                Point2d ifcPlacedLocation = profileIfc.Position.Location.ToPoint2D();
                                Matrix3d ifcMatLocation = ifcOpout.ObjectPlacement.ToMatrix3D_Complete();
                                Line3d ifcLocatedLine = new Line3d(new Point3d(ifcPlacedLocation.x, ifcPlacedLocation.y, 0), Vector3d.kZAxis);
                                ifcLocatedLine.TransformBy(ifcMatLocation);
                                Assert.AreEqual(0, ifcLocatedLine.DistanceTo(_ptHoleFeatPosition), _tol.EqualPoint);
                            }
                            else
                            {
                                // A notch must be an arbitrary closed profile whose outer curve is
                                // a polyline. The closed polyline repeats its first point, so a
                                // three-vertex contour gives four IFC points.
                                Assert.IsTrue(ifcAreaSolid.SweptArea is IfcArbitraryClosedProfileDef);
                                IfcCurve ifcProfile = (ifcAreaSolid.SweptArea as IfcArbitraryClosedProfileDef).OuterCurve;
                                Assert.IsTrue(ifcProfile is IfcPolyline);
                                IfcPolyline ifcPol = ifcProfile as IfcPolyline;
                                Assert.AreEqual(_polyNumSegments, ifcPol.Points.Count - 1);
                                Matrix3d ifcMatLocation = ifcOpout.ObjectPlacement.ToMatrix3D_Complete();
                                bool bFeatFound = false;
                                // Each outline point becomes a world-space line along the
                                // opening's local Z. At least one line must pass within EqualPoint
                                // of _ptFeatPosition, which is why every notch of a layout
                                // contains that vertex.
                                foreach (var ifcPtCrt in ifcPol.Points)
                                {
                                    Point2d ifcPlacedLocation = ifcPtCrt.ToPoint2D();
                                    Point3d ifcTestedPoint = new Point3d(ifcPlacedLocation.x, ifcPlacedLocation.y, 0);
                                    Line3d ifcLocatedLine = new Line3d(ifcTestedPoint, Vector3d.kZAxis);
                                    ifcLocatedLine.TransformBy(ifcMatLocation);
                                    if (ifcLocatedLine.DistanceTo(_ptFeatPosition) < _tol.EqualPoint)
                                    {
                                        bFeatFound = true;
                                        break;
                                    }
                                }
                                Assert.IsTrue(bFeatFound);
                            }
                        }                        
                    }

                    break;
                case 0:
                    break;
                default:
                    {
                        bool bexit = false;
                        // Same counter advance as the other two looping tests; the cleanup below
                        // also removes the beam's features before the next build.
                        _nOperation++;
                        if (_nOperation > 4)
                        {
                            _nOperation = 0;
                            _nBeamType++;
                            if (_nBeamType > 5)
                            {
                                bexit = true;
                            }
                        }
                        if (bexit)
                        {
                            nCurrStep = -1;
                        }
                        else
                        {
                            nCurrStep = 0;
                            Utilities.Cleanup();
                        }
                        break;
                    }
            }

            return ++nCurrStep;
        }

        /// <summary>
        /// The temp folder captured in ClassInit plus the fixed file name. Export writes to this
        /// path and every check step reads from it.
        /// </summary>
        private string GetIFCFileName()
        {
            return _tempPath + _ifFileName;
        }

        /// <summary>
        /// Creates the curved beam inside a transaction while the current document is locked, and
        /// unlocks after the transaction block ends. Callers pass the three arc points, a normal, a
        /// profile rotation and a profile string.
        /// </summary>
        private ObjectId BuildCurvedBeam(Point3d ptStart, Point3d ptEnd, Point3d ptOnArc, Vector3d vNormal, double dProfileRotationDegrees, string strProfile)
        {
            DocumentManager.LockCurrentDocument();
            ObjectId curvedBeamId;
            using (var transaction = TransactionManager.StartTransaction())
            {
                curvedBeamId = Utilities.CreateCurvedBeam(ptStart, ptEnd, ptOnArc, vNormal, dProfileRotationDegrees, strProfile);
            }
            DocumentManager.UnlockCurrentDocument();
            return curvedBeamId;
        }

        /// <summary>
        /// Same as the other overload, but also passes two offsets and returns through matCS the
        /// coordinate system the utility reports. Layout 5 uses that system to move the expected
        /// points.
        /// </summary>
        private ObjectId BuildCurvedBeam(Point3d ptStart, Point3d ptEnd, Point3d ptOnArc, Vector3d vNormal, double dProfileRotationDegrees, Vector2d vOffsets, string strProfile, out Matrix3d matCS)
        {
            DocumentManager.LockCurrentDocument();
            ObjectId curvedBeamId;
            using (var transaction = TransactionManager.StartTransaction())
            {
                curvedBeamId = Utilities.CreateCurvedBeam(ptStart, ptEnd, ptOnArc, vNormal, dProfileRotationDegrees, vOffsets, strProfile, out matCS);
            }
            DocumentManager.UnlockCurrentDocument();
            return curvedBeamId;
        }
    }
}
