/*
 * Exercises how plate hole features are exported to IFC. Each test method is driven by a step
 * number. Step 1 builds a 100 by 100 plate, 20 thick, and attaches a hole feature. Step 2 queues
 * an ifcexport command that writes to one fixed temp file. Step 3 resets the instance model, reads
 * that file and asserts on the exported plate and its opening elements. Steps advance 0→1→2→3 and
 * then return to 0 through nrSteps. Static fields carry the hole diameter and position, used both
 * when the holes are built and when they are checked, plus the temp path set once in ClassInit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Microsoft.VisualStudio.TestTools.UnitTesting;

using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AdvanceSteel.Arrangement;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.Contours;

using EbInstanceModel;
using IFC2X3;

using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace IFCUnitTests
{
    [TestClass]
    public class IfcPlateFeaturesTest
    {
        /// <summary>
        /// Set once in ClassInit and combined with _ifFileName by GetIFCFileName, so all three
        /// tests write to and read from the same file.
        /// </summary>
        static string _tempPath = "";
        const string _ifFileName = @"test_plate_features.ifc";

        //shared among tests
        static Point3d _ptStart = null;
        static Tol _tol = new Tol(0.01, 0.01);
        /// <summary>
        /// Used when the holes are built. Step 3 expects the profile radius to be half of it (5.0 /
        /// 2 = 2.5) and the profile centre to sit at _holePos.
        /// </summary>
        static double _holeDiam = 5.0;
        static Vector2d _holePos = new Vector2d(25, 25);
        static Vector2d _holePosIncX = new Vector2d(25, 0);
        static Vector2d _holePosIncY = new Vector2d(0, 25);

        /// <summary>
        /// When nCurrStep equals this value the step methods return 0; otherwise they return
        /// nCurrStep + 1. Step 0 matches no case, so it just leads to 1.
        /// </summary>
        static int nrSteps = 3;   // the number of steps the test has

        [ClassInitialize]
        public static void ClassInit(TestContext tc)
        {
            _tempPath = System.IO.Path.GetTempPath();
            Utilities.OpenTestModel("model_mm");
        }

        [ClassCleanup]
        public void ClassCleanup()
        {
            EarlyBindingInstanceModel.Reset();
            Utilities.Cleanup();
            Utilities.CloseCurrentModel();
        }

        [TestInitialize]
        public void TestInitialize()
        {
            // The model is reset before and after each test, so instances from another test's file
            // do not enter the counts.
            EarlyBindingInstanceModel.Reset();
        }

        [TestCleanup]
        public void TestCleanup()
        {
            EarlyBindingInstanceModel.Reset();
        }


        [TestMethod]
        public int IfcHolesExport(int nCurrStep)
        {
            int nReturnStep = 0;
            switch (nCurrStep)
            {
                case (1):
                    {
                        _ptStart = new Point3d(100.0, 100.0, 50.0);

                        using (new LockDocumentForScope())
                        {
                            // A closed square outline, with its first point repeated, 100 by 100.
                            // It is turned into a plate 20 thick.
                            Point3d[] polypt = {new Point3d(100.0, 100.0, 100.0),
											 new Point3d(200.0, 100.0, 100.0),
											 new Point3d(200.0, 200.0, 100.0),
											 new Point3d(100.0, 200.0, 100.0),
											 new Point3d(100.0, 100.0, 100.0)};
                            Plane pln = new Plane(_ptStart, Vector3d.kXAxis, Vector3d.kYAxis);
                            Plate plate = new Plate(pln, polypt, 20.0);
                            Utilities.CreatePlate(plate);

                            Vector2d holePos = _holePos;
                            // The hole coordinate system is taken from the plate's upper plane.
                            plate.GetUpperAndLowerPlane(out Plane upperPlane, out Plane lowerPlane);
                            upperPlane.GetCoordSystem(out Point3d origin, out Vector3d vecX, out Vector3d vecY, out Vector3d vecZ);
                            Matrix3d matHole3d = new Matrix3d();
                            matHole3d.SetCoordSystem(origin, vecX, vecY, vecZ);

                            ConnectionHolePlate connHoleFeat = new ConnectionHolePlate(plate, matHole3d);
                            Matrix2d matHoleArranger = Matrix2d.kIdentity;
                            // A 2 by 2 arrangement built on the identity matrix. Step 3 expects
                            // four opening elements, one per hole.
                            connHoleFeat.Arranger = new RectangularArranger(matHoleArranger, 25.0, 25.0, 2, 2);
                            connHoleFeat.Hole = new Hole(_holeDiam);
                            connHoleFeat.Hole.Diameter = 5.0;
                            plate.AddFeature(connHoleFeat);
                        }
                    }
                    break;
                case (2):
                    {
                        // SendStringToExecute queues the command rather than running it at once,
                        // so the file is read in the next step. The trailing space after "metric"
                        // ends the command input.
                        AcadApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"ifcexport " + GetIFCFileName() + " metric ", false, false, true);
                    }
                    break;
                case (3):
                    {
                        // Reset comes before Read so that earlier instances do not add to the
                        // counts.
                        EarlyBindingInstanceModel.Reset();
                        EarlyBindingInstanceModel.Read(GetIFCFileName());
                        IDictionary<UInt32, P21Instance> instancesPlate = EarlyBindingInstanceModel.GetDataByType("IfcPlate");
                        Assert.IsTrue(instancesPlate.Count == 1);
                        IDictionary<UInt32, P21Instance> instancesOE = EarlyBindingInstanceModel.GetDataByType("IfcOpeningElement");
                        Assert.IsTrue(instancesOE.Count == 4);
                        // Reached only when every assert passes, since a failing assert throws
                        // before this line.
                        Utilities.Cleanup();
                    }
                    break;
                default:
                    break;
            }
            if (nrSteps == nCurrStep)
                nReturnStep = 0;
            else
                nReturnStep = ++nCurrStep;

            return nReturnStep;
        }

        [TestMethod]
        public int IfcHolePositioning(int nCurrStep)
        {
            int nReturnStep = 0;
            switch (nCurrStep)
            {
                case (1):
                    {
                        _ptStart = new Point3d(100.0, 100.0, 50.0);

                        using (new LockDocumentForScope())
                        {
                            Point3d[] polypt = {new Point3d(100.0, 100.0, 100.0),
											 new Point3d(200.0, 100.0, 100.0),
											 new Point3d(200.0, 200.0, 100.0),
											 new Point3d(100.0, 200.0, 100.0),
											 new Point3d(100.0, 100.0, 100.0)};
                            Plane pln = new Plane(_ptStart, Vector3d.kXAxis, Vector3d.kYAxis);
                            Plate plate = new Plate(pln, polypt, 20.0);
                            Utilities.CreatePlate(plate);

                            //add hole
                            Vector2d holePos = _holePos;
                            plate.GetUpperAndLowerPlane(out Plane upperPlane, out Plane lowerPlane);
                            upperPlane.GetCoordSystem(out Point3d origin, out Vector3d vecX, out Vector3d vecY, out Vector3d vecZ);
                            Matrix3d matHole3d = new Matrix3d();
                            matHole3d.SetCoordSystem(origin, vecX, vecY, vecZ);

                            ConnectionHolePlate connHoleFeat = new ConnectionHolePlate(plate, matHole3d);
                            Matrix2d matHoleArranger = Matrix2d.kIdentity;
                            // Translating by _holePos (25, 25) with a 1 by 1 arrangement places a
                            // single hole. Step 3 finds this offset in the circle profile's
                            // position rather than in the object placement.
                            matHoleArranger.SetToTranslation(holePos);
                            connHoleFeat.Arranger = new RectangularArranger(matHoleArranger, 0, 0, 1, 1);
                            connHoleFeat.Hole = new Hole(_holeDiam);
                            plate.AddFeature(connHoleFeat);
                        }
                    }
                    break;
                case (2):
                    {
                        AcadApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"ifcexport " + GetIFCFileName() + " metric ", false, false, true);
                    }
                    break;
                case (3):
                    {
                        EarlyBindingInstanceModel.Reset();
                        EarlyBindingInstanceModel.Read(GetIFCFileName());
                        IDictionary<UInt32, P21Instance> instancesPlate = EarlyBindingInstanceModel.GetDataByType("IfcPlate");
                        Assert.IsTrue(instancesPlate.Count == 1);
                        IDictionary<UInt32, P21Instance> instancesOE = EarlyBindingInstanceModel.GetDataByType("IfcOpeningElement");
                        Assert.IsTrue(instancesOE.Count == 1);

                        Assert.IsTrue(instancesOE.First().Value is IfcOpeningElement);
                        IfcOpeningElement ifcOE = instancesOE.First().Value as IfcOpeningElement;

                        //tested values come from AS - don't compare to expected local position
                        IFCUtilities.TestIFCLocalPlacement3D(new Point3d(0, 0, -30.5), new Vector3d(0, 0, 1),
                            new Vector3d(1, 0, 0), ifcOE.ObjectPlacement);

                        // The opening must carry exactly one representation holding exactly one
                        // extruded solid.
                        Assert.IsTrue(1 == ifcOE.Representation.Representations.Count);

                        IfcRepresentation ifcRepr = ifcOE.Representation.Representations[0];
                        Assert.IsTrue(1 == ifcRepr.Items.Count);
                        Assert.IsTrue(ifcRepr.Items[0] is IfcExtrudedAreaSolid);

                        IfcExtrudedAreaSolid ifcEAS = (ifcRepr.Items[0] as IfcExtrudedAreaSolid);
                        // Depth 51 is checked within 0.1. The extrusion starts at the profile
                        // origin and runs along local Z, so the hole's lateral position lives only
                        // in the circle profile.
                        Assert.AreEqual(51.0, ifcEAS.Depth, 0.1);
                        Point3d expectedPt = new Point3d(0, 0, 0);
                        IFCUtilities.TestIFCLocation(expectedPt, ifcEAS.Position.Location);
                        IFCUtilities.TestIFCDirection(Vector3d.kZAxis, ifcEAS.ExtrudedDirection);

                        Assert.IsTrue(ifcEAS.SweptArea is IfcCircleProfileDef);
                        // The expected radius is _holeDiam / 2 = 2.5.
                        CheckHoleCircleProfile(ifcEAS.SweptArea as IfcCircleProfileDef, new Point2d(_holePos.x, _holePos.y), _holeDiam / 2.0);

                        Utilities.Cleanup();
                    }
                    break;
                default:
                    break;
            }
            if (nrSteps == nCurrStep)
                nReturnStep = 0;
            else
                nReturnStep = ++nCurrStep;

            return nReturnStep;
        }

        [TestMethod]
        public int IfcSlopedHolePositioning(int nCurrStep)
        {
            int nReturnStep = 0;
            switch (nCurrStep)
            {
                case (1):
                    {
                        _ptStart = new Point3d(100.0, 100.0, 50.0);

                        using (new LockDocumentForScope())
                        {
                            Point3d[] polypt = {new Point3d(100.0, 100.0, 100.0),
											 new Point3d(200.0, 100.0, 100.0),
											 new Point3d(200.0, 200.0, 100.0),
											 new Point3d(100.0, 200.0, 100.0),
											 new Point3d(100.0, 100.0, 100.0)};
                            Plane pln = new Plane(_ptStart, Vector3d.kXAxis, Vector3d.kYAxis);
                            Plate plate = new Plate(pln, polypt, 20.0);

                            // The plate is rotated 45 degrees about the global X axis before it is
                            // created, so the upper plane read below is already tilted.
                            Matrix3d matTransf = new Matrix3d();
                            matTransf.SetToRotation(Math.PI / 4.0, Vector3d.kXAxis);
                            plate.TransformBy(matTransf);
                            Utilities.CreatePlate(plate);

                            //add hole
                            Vector2d holePos = _holePos;
                            plate.GetUpperAndLowerPlane(out Plane upperPlane, out Plane lowerPlane);
                            upperPlane.GetCoordSystem(out Point3d origin, out Vector3d vecX, out Vector3d vecY, out Vector3d vecZ);
                            // The origin moves half the thickness (20 / 2 = 10) along the upper
                            // plane's normal.
                            origin += vecZ * plate.Thickness / 2.0;
                            Matrix3d matHole3d = new Matrix3d();
                            matHole3d.SetCoordSystem(origin, vecX, vecY, vecZ);
                            // matTransf is reused here. SetToRotation replaces the 45 degree
                            // rotation, which the plate already has, with a 30 degree rotation
                            // about the plate's own Y axis. PostMultBy then applies it to the hole
                            // frame, so the hole axis leans away from the plate normal.
                            matTransf.SetToRotation(Math.PI / 6.0, vecY);
                            matHole3d.PostMultBy(matTransf);

                            ConnectionHolePlate connHoleFeat = new ConnectionHolePlate(plate, matHole3d);
                            Matrix2d matHoleArranger = Matrix2d.kIdentity;
                            matHoleArranger.SetToTranslation(holePos);
                            connHoleFeat.Arranger = new RectangularArranger(matHoleArranger, 0, 0, 1, 1);
                            connHoleFeat.Hole = new Hole(_holeDiam);
                            plate.AddFeature(connHoleFeat);
                        }
                    }
                    break;
                case (2):
                    {
                        AcadApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"ifcexport " + GetIFCFileName() + " metric ", false, false, true);
                    }
                    break;
                case (3):
                    {
                        EarlyBindingInstanceModel.Reset();
                        EarlyBindingInstanceModel.Read(GetIFCFileName());
                        IDictionary<UInt32, P21Instance> instancesPlate = EarlyBindingInstanceModel.GetDataByType("IfcPlate");
                        Assert.IsTrue(instancesPlate.Count == 1);
                        IDictionary<UInt32, P21Instance> instancesOE = EarlyBindingInstanceModel.GetDataByType("IfcOpeningElement");
                        Assert.IsTrue(instancesOE.Count == 1);

                        Assert.IsTrue(instancesOE.First().Value is IfcOpeningElement);
                        IfcOpeningElement ifcOE = instancesOE.First().Value as IfcOpeningElement;

                        //tested values come from AS - don't compare to expected local position
                        IFCUtilities.TestIFCLocalPlacement3D(new Point3d(-17.854, -3.382, -17.117), new Vector3d(0.3535, 0.0669, 0.933),
                            new Vector3d(0.866, 0.3535, -0.3535), ifcOE.ObjectPlacement);

                        Assert.IsTrue(1 == ifcOE.Representation.Representations.Count);

                        IfcRepresentation ifcRepr = ifcOE.Representation.Representations[0];
                        Assert.IsTrue(1 == ifcRepr.Items.Count);
                        Assert.IsTrue(ifcRepr.Items[0] is IfcExtrudedAreaSolid);

                        IfcExtrudedAreaSolid ifcEAS = (ifcRepr.Items[0] as IfcExtrudedAreaSolid);
                        // Despite the slope, the same depth, extrusion frame and profile as in the
                        // unsloped test are expected. The slope shows up only in the object
                        // placement checked above.
                        Assert.AreEqual(51.0, ifcEAS.Depth, 0.1);
                        Point3d expectedPt = new Point3d(0, 0, 0);
                        IFCUtilities.TestIFCLocation(expectedPt, ifcEAS.Position.Location);
                        IFCUtilities.TestIFCDirection(Vector3d.kZAxis, ifcEAS.ExtrudedDirection);

                        Assert.IsTrue(ifcEAS.SweptArea is IfcCircleProfileDef);
                        CheckHoleCircleProfile(ifcEAS.SweptArea as IfcCircleProfileDef, new Point2d(_holePos.x, _holePos.y), _holeDiam / 2.0);

                        Utilities.Cleanup();
                    }
                    break;
                default:
                    break;
            }
            if (nrSteps == nCurrStep)
                nReturnStep = 0;
            else
                nReturnStep = ++nCurrStep;

            return nReturnStep;
        }

        #region Internal
        /// <summary>
        /// Asserts a circle profile's centre and radius. It throws on a mismatch and otherwise
        /// returns true, a value the callers ignore.
        /// </summary>
        private bool CheckHoleCircleProfile(IfcCircleProfileDef circProf, Point2d expectedPos, double expectedRad)
        {
            // The profile position must have exactly two coordinates. x and y are compared
            // exactly, with no tolerance, while the radius allows 0.01.
            Assert.AreEqual(circProf.Position.Location.Coordinates.Count, 2);
            List<IfcLengthMeasure> ifcCircleProfileCoords = circProf.Position.Location.Coordinates;
            Assert.AreEqual(((REAL)ifcCircleProfileCoords[0]).Value, expectedPos.x);
            Assert.AreEqual(((REAL)ifcCircleProfileCoords[1]).Value, expectedPos.y);
            Assert.AreEqual(((REAL)circProf.Radius).Value, expectedRad, 0.01);

            return true;
        }

        private String GetIFCFileName()
        {
            // Temp folder plus the fixed file name, so step 2 writes to and step 3 reads from the
            // same path.
            return _tempPath + _ifFileName;
        }
        #endregion
    }
}
