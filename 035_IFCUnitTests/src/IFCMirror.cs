/*
 * Checks that Advance Steel beams, once mirrored by an AutoCAD command and exported to IFC, come
 * out with the expected placement, extrusion length and cut planes. Each test method works as a
 * step machine: it is called again and again with a step number, does one stage (build the beam;
 * mirror and export; read back and assert) and returns the number of the next step. The expected
 * start and end points, normal and planes are kept in static fields. This lets them survive from
 * the build step, through the mirror step where the command's reflection is also applied to them,
 * to the checking step. After step 3 the next call moves on to the next mirror operation or beam
 * type, and the sequence ends by returning 0 once every combination has run.
 */
using IFCPlugin;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Linq;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AdvanceSteel.CRSManagement;
using Autodesk.AdvanceSteel.CADAccess;
using System.IO;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace IFCUnitTests
{
  /// <summary>
  /// Class for IFC beam and profile section unit tests from mirrored elements
  /// </summary>
  [TestClass]
  public class IFCMirror
  {
    #region Set up

    /// <summary>
    /// Initializes class
    /// </summary>
    [ClassInitialize]
    public static void ClassInit(TestContext tc)
    {
      // Path.GetTempPath ends with a directory separator, so GetIFCFileName can append the file
      // name directly.
      _tempPath = Path.GetTempPath();

      // open test model
      Utilities.OpenTestModel("model_mm");
    }

    /// <summary>
    /// Cleans up class
    /// </summary>
    [ClassCleanup]
    public void ClassCleanup()
    {
      // The IFC instance model is cleared before the drawing is closed, so no entities read from
      // the last export outlast the test class.
      EbInstanceModel.EarlyBindingInstanceModel.Reset();

      Utilities.Cleanup();

      Utilities.CloseCurrentModel();
    }

    /// <summary>
    /// Initializes a unit test
    /// </summary>
    [TestInitialize]
    public void TestInitialize()
    {
      // Resets the IFC model and the static step state, so a test starts at beam type 0 and
      // operation 0 with no expected planes and the mirror flag cleared.
      EbInstanceModel.EarlyBindingInstanceModel.Reset();

      _nBeamType = 0;
      _nOperation = 0;
      _planes = null;
      _bMirrored = false;
    }

    /// <summary>
    /// Cleans up a unit test
    /// </summary>
    [TestCleanup]
    public void TestCleanup()
    {
      EbInstanceModel.EarlyBindingInstanceModel.Reset();
    }
    #endregion

    #region Test methods

    /// <summary>
    /// Test AS mirrored beam with shortening: 
    ///   command executed mirroring of a beam with planar shortening, after IFC export
    /// </summary>
    [TestMethod]
    public int Ifc_MirroredBeamWithShorteningPosAndLength(int nCurrStep)
    {
      // Step 1 builds one beam of the current _nBeamType and records what the export should show,
      // step 2 mirrors and exports, and step 3 reads the file and checks it. Any other step value
      // only reaches the counter logic after the switch.
      switch (nCurrStep)
      {
        // 1) create a beam
        case 1:
          // beams with various shortening cut planes
          _ptStart = new Point3d(50, 200, 100);
          _vNorm = null;
          // Types 0, 1, 2 and 4 have one start cut, 3 and 5 have one cut at each end, 6 has two
          // start cuts, 7 has two start cuts and one finish cut, and 8 has two cuts at each end.
          switch (_nBeamType)
          {
            case 0:
              _ptEnd = new Point3d(350, 200, 100);
              _vNorm = Vector3d.kZAxis;
              {
                ObjectId objBeamID = BuildBeam(_ptStart, _ptEnd, Vector3d.kZAxis, "AISC 14.1 ST#@§@#ST 12X45");
                // add shortening with specific cut plane
                Plane planeCut = new Plane(new Point3d(70, 200, 100), -Vector3d.kXAxis);
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut);

                // _planes holds the world-space cut planes; step 2 mirrors these same objects in
                // place so they track the model.
                _planes = new Plane[1] { planeCut };
                // The flag starts false on every build and is toggled by each mirror operation in
                // step 2.
                _bMirrored = false;
              }
              break;
            case 1:
              _ptEnd = new Point3d(50, 500, 100);
              _vNorm = Vector3d.kZAxis;
              {
                ObjectId objBeamID = BuildBeam(_ptStart, _ptEnd, Vector3d.kZAxis, "AISC 14.1 ST#@§@#ST 12X45");
                // add shortening with specific cut plane
                Plane planeCut = new Plane(new Point3d(50, 250, 100), -Vector3d.kYAxis);
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut);

                _planes = new Plane[1] { planeCut };
                _bMirrored = false;
              }
              break;
            case 2:
              _ptEnd = new Point3d(50, 200, 500);
              _vNorm = Vector3d.kXAxis;
              {
                ObjectId objBeamID = BuildBeam(_ptStart, _ptEnd, Vector3d.kXAxis, "AISC 14.1 W Shape#@§@#W12x26");
                // add shortening with specific cut plane
                Plane planeCut = new Plane(new Point3d(50, 200, 150), -Vector3d.kZAxis);
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut);

                _planes = new Plane[1] { planeCut };
                _bMirrored = false;
              }
              break;
            case 3:
              _ptEnd = new Point3d(250, 400, 100);
              _vNorm = Vector3d.kZAxis;
              {
                ObjectId objBeamID = BuildBeam(_ptStart, _ptEnd, Vector3d.kZAxis, "AISC 14.1 HSS Round#@§@#HSSRound 4x0.250");
                // add shortening with specific cut plane
                Plane planeCut = new Plane(new Point3d(70, 250, 100), -Vector3d.kXAxis);
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut);
                // add shortening with specific cut plane
                Plane planeCut1 = new Plane(new Point3d(250, 550, 100), Vector3d.kYAxis);
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kFinish, planeCut1);

                _planes = new Plane[2] { planeCut, planeCut1 };
                _bMirrored = false;
              }
              break;
            case 4:
              _ptEnd = new Point3d(450, 200, 100);
              _vNorm = Vector3d.kZAxis;
              {
                ObjectId objBeamID = BuildBeam(_ptStart, _ptEnd, Vector3d.kZAxis, "AISC 14.1 C Channel#@§@#ChannelsC10X15.3");
                // add shortening with specific cut plane
                Plane planeCut = new Plane(new Point3d(-70, 200, 100), new Vector3d(-1,2,1));
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut);
                
                _planes = new Plane[1] { planeCut };
                _bMirrored = false;
              }
              break;
            case 5:
              _ptEnd = new Point3d(50, 300, 400);
              {
                ObjectId objBeamID = BuildBeam(_ptStart, _ptEnd, Vector3d.kZAxis, "C canam imperial#@§@#Canam C  8x4.0");
                Vector3d vPar = _ptEnd - _ptStart;
                vPar.Normalize();
                // For a sloped beam the expected normal is the part of Z perpendicular to the
                // axis. With vPar ≈ (0, 0.316, 0.949), vPar × Z = (0.316, 0, 0), and crossing that
                // with vPar gives (0, -0.3, 0.1). That vector is orthogonal to vPar and points
                // upward; it is not unit length, which the codirection check does not need.
                _vNorm = vPar.CrossProduct(Vector3d.kZAxis).CrossProduct(vPar);
                // add shortening with specific cut plane
                Plane planeCut = new Plane(new Point3d(50, 200, 100), -Vector3d.kZAxis);
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut);
                // add shortening with specific cut plane
                Plane planeCut1 = new Plane(new Point3d(50, 300, 400), Vector3d.kZAxis);
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kFinish, planeCut1);

                _planes = new Plane[2] { planeCut, planeCut1 };
                _bMirrored = false;
              }
              break;
            case 6:
              _ptEnd = new Point3d(150, 300, 400);
              {
                ObjectId objBeamID = BuildBeam(_ptStart, _ptEnd, Vector3d.kZAxis, "LA nach SA#@§@#LA100X50X25X2.0");
                Vector3d vPar = _ptEnd - _ptStart;
                vPar.Normalize();
                // Same perpendicular-to-axis construction as beam type 5.
                _vNorm = vPar.CrossProduct(Vector3d.kZAxis).CrossProduct(vPar);
                // add shortening with specific cut plane
                Plane planeCut = new Plane(new Point3d(50, 200, 100), new Vector3d(-1,-1,-1));
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut);
                // add shortening with specific cut plane
                Plane planeCut1 = new Plane(new Point3d(50, 200, 100), -Vector3d.kZAxis);
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut1);

                _planes = new Plane[2] { planeCut, planeCut1 };
                _bMirrored = false;
              }
              break;
            case 7:
              _ptEnd = new Point3d(50, 200, -500);
              _vNorm = Vector3d.kXAxis;
              {
                ObjectId objBeamID = BuildBeam(_ptStart, _ptEnd, Vector3d.kXAxis, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4");
                // add shortening with specific cut plane
                Plane planeCut = new Plane(new Point3d(50, 200, 150), new Vector3d(1,1,1));
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut);
                // add shortening with specific cut plane
                Plane planeCut1 = new Plane(new Point3d(50, 200, 150), new Vector3d(0, -1, 1));
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut1);
                // add shortening with specific cut plane
                Plane planeCut2 = new Plane(new Point3d(50, 200, -600), new Vector3d(-1, 0, -1));
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kFinish, planeCut2);

                _planes = new Plane[3] { planeCut, planeCut1, planeCut2 };
                _bMirrored = false;
              }
              break;
            case 8:
              _ptEnd = new Point3d(-150, 300, -400);
              {
                ObjectId objBeamID = BuildBeam(_ptStart, _ptEnd, Vector3d.kZAxis, "AISC 14.1 HSSRectangular#@§@#HSS 6X4X1/4");
                Vector3d vPar = _ptEnd - _ptStart;
                vPar.Normalize();
                // Same perpendicular-to-axis construction as beam type 5.
                _vNorm = vPar.CrossProduct(Vector3d.kZAxis).CrossProduct(vPar);
                // add shortening with specific cut plane
                Plane planeCut = new Plane(new Point3d(50, 200, 100), new Vector3d(-1,-1,2));
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut);
                // add shortening with specific cut plane
                Plane planeCut1 = new Plane(new Point3d(50, 200, 100), Vector3d.kZAxis);
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kStart, planeCut1);
                // add shortening with specific cut plane
                Plane planeCut2 = new Plane(new Point3d(50, 200, 100), new Vector3d(-1,-2,-2));
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kFinish, planeCut2);
                // add shortening with specific cut plane
                Plane planeCut3 = new Plane(new Point3d(50, 200, 100), -Vector3d.kZAxis);
                IFCUtilities.AddShortening(objBeamID, Beam.eEnd.kFinish, planeCut3);

                _planes = new Plane[4] { planeCut, planeCut1, planeCut2, planeCut3 };
                _bMirrored = false;
              }
              break;
            default:
              Assert.IsTrue(false);
              break;
          }
          break;

        // 2) generate IFC file
        case 2:
          // mirror the beam and start points
          {
            // matrixMirror stays null for operation 0, which exports the beam unmirrored;
            // operations 1 to 4 each pair an AutoCAD mirror command with the matching reflection
            // matrix.
            Matrix3d matrixMirror = null;
            switch (_nOperation)
            {
              case 1:
                matrixMirror = Matrix3d.GetMirroring(new Plane(new Point3d(0, 300, 0), Vector3d.kYAxis));
                // Selects everything and mirrors it across the line y = 300, the same plane as
                // matrixMirror; the trailing y answers the prompt to erase the source objects,
                // leaving one beam for step 3. SendStringToExecute queues the command instead of
                // running it inline, so the result is only read in a later step.
                AcAp.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,300 100,300 y ", false, false, true);
                _bMirrored = !_bMirrored;
                break;
              case 2:
                matrixMirror = Matrix3d.GetMirroring(new Plane(Point3d.kOrigin, Vector3d.kXAxis));
                AcAp.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,0 0,100 y ", false, false, true);
                _bMirrored = !_bMirrored;
                break;
              case 3:
                matrixMirror = Matrix3d.GetMirroring(new Plane(new Point3d(0, 0, -300), Vector3d.kZAxis));
                // _3dmirror takes three points, all at z = -300, which define the plane z = -300
                // used for the matrix.
                AcAp.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _3dmirror 0,0,-300 100,0,-300 0,100,-300 y ", false, false, true);
                _bMirrored = !_bMirrored;
                break;
              case 4:
                matrixMirror = Matrix3d.GetMirroring(new Plane(Point3d.kOrigin, new Vector3d(-1,2,0)));
                // The mirror line runs from the origin toward (200, 100), with direction (2, 1,
                // 0), so its plane normal in XY is (-1, 2, 0), as in the matrix.
                AcAp.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,0 200,100 y ", false, false, true);
                _bMirrored = !_bMirrored;
                break;
              case 0:
                break;
              default:
                Assert.IsTrue(false);
                break;
            }
            // The expected points, normal and planes are transformed in place by the same
            // reflection the command applies, so step 3 compares against the mirrored model.
            if (null != matrixMirror)
            {
              _ptStart.TransformBy(matrixMirror);
              _ptEnd.TransformBy(matrixMirror);
              _vNorm.TransformBy(matrixMirror);
              foreach (Plane plane in _planes)
              {
                plane.TransformBy(matrixMirror);
              }
            }

            // The export is queued after the mirror command, so it sees the mirrored beam; it
            // writes the fixed temp file that step 3 reads.
            AcAp.DocumentManager.MdiActiveDocument.SendStringToExecute("ifcexport " + GetIFCFileName() + " metric ", false, false, true);
          }
          break;

        // 3) analyze IFC file
        case 3:
          // analyze created IFC file
          // delete any output elements from DB & cache (instances)
          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          // this is test code, so load the file directly
          EbInstanceModel.EarlyBindingInstanceModel.Read(GetIFCFileName());
          // The exported element may be classed as a beam, column or member, so the three types
          // are tried in that order; exactly one element must be found.
          var dataByType = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
          if (0 == dataByType.Count)
          {
            dataByType = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcColumn");
          }
          if (0 == dataByType.Count)
          {
            dataByType = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcMember");
          }
          Assert.IsTrue(dataByType.Count == 1);
          // check there is one beam and it's position data (object placement)
          Assert.IsTrue(dataByType.Values.First() is IFC2X3.IfcBuildingElement);
          IFC2X3.IfcBuildingElement buildingElement = dataByType.Values.First() as IFC2X3.IfcBuildingElement;

          // The placement matrix gives the element's local frame in world coordinates.
          Matrix3d matrix = IFCUtilities.GetMatrix3d(buildingElement.ObjectPlacement);
          Point3d pt; Vector3d vRef, vAxis, vCross;
          matrix.GetCoordSystem(out pt, out vRef, out vAxis, out vCross);
          // The beam direction is expected along -vCross for an unmirrored beam and along +vCross
          // after a mirror, since a reflection reverses the frame's orientation; the normal must
          // follow vAxis in both cases.
          if (_bMirrored)
          {
            Assert.IsTrue((_ptEnd - _ptStart).IsCodirectionalTo(vCross, _tol));
          }
          else
          {
            Assert.IsTrue((_ptEnd - _ptStart).IsCodirectionalTo(-vCross, _tol));
          }
          Assert.IsTrue(_vNorm.IsCodirectionalTo(vAxis, _tol));
           
          // The returned cut planes are mapped through the placement matrix before matching, so
          // they are in world space like _planes; a null result goes to MatchPlanes unchanged.
          Plane[] cutPlanes = IFCUtilities.GetCutPlanes(buildingElement);
          if (null != cutPlanes)
          {
            foreach (Plane plane in cutPlanes)
            {
              plane.TransformBy(matrix);
            }
          }
          Assert.IsTrue(IFCUtilities.MatchPlanes(_planes, cutPlanes, _tol));
          break;
      }

      // loop over all combinations of test elements, mirroring and number of planes
      // steps 1/2/3 - different operation
      if (nCurrStep < 0 || nCurrStep > 3)
      {
        // A call with step 4 (returned after step 3) or with a negative step lands here. The step
        // resets and the operation advances; after operation 4 the beam type advances, giving 9
        // types × 5 operations = 45 runs.
        nCurrStep = 0;

        // 0..4 operation
        _nOperation++;
        if (_nOperation > 4)
        {
          _nOperation = 0;
          _nBeamType++;
          if (_nBeamType > 8)
          {
            // all test cases have been emit
            nCurrStep = -1;
          }
        }

        // Once every beam type is done, nCurrStep is -1 and the increment below returns 0 as the
        // end signal; otherwise Utilities.Cleanup runs before the next combination's step 1.
        if (nCurrStep >= 0)
        {
          Utilities.Cleanup();
        }
      }
      // A call with step 0 passes the switch untouched and becomes 1 here, so 0 starts a run.
      nCurrStep++;
      return nCurrStep;
    }

    /// <summary>
    /// Test AS mirrored beam: 
    ///   command executed mirroring of a beam, after IFC export
    /// </summary>
    [TestMethod]
    public int Ifc_MirroredBeamPosAndLength(int nCurrStep)
    {
      // Same three-step cycle without shortenings: step 3 checks placement and extrusion length
      // instead of cut planes.
      switch (nCurrStep)
      {
        // 1) create a beam
        case 1:
          _ptStart = new Point3d(10, 20, 30);
          _vNorm = null;
          switch (_nBeamType)
          {
            case 0:
              _ptEnd = new Point3d(310, 20, 30);
              _vNorm = -Vector3d.kYAxis;
              BuildBeam(_ptStart, _ptEnd, Vector3d.kZAxis, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4");
              break;
            case 1:
              _ptEnd = new Point3d(10, 320, 30);
              _vNorm = Vector3d.kXAxis;
              BuildBeam(_ptStart, _ptEnd, Vector3d.kZAxis, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4");
              break;
            case 2:
              _ptEnd = new Point3d(10, 20, 330);
              _vNorm = Vector3d.kYAxis;
              BuildBeam(_ptStart, _ptEnd, Vector3d.kXAxis, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4");
              break;
            case 3:
              _ptEnd = new Point3d(100, 200, 300);
              // (0.8944, -0.4472, 0) is (2, -1, 0) normalized; its dot product with the axis
              // direction (90, 180, 270) is 180 - 180 = 0.
              _vNorm = new Vector3d(0.8944, -0.4472, 0); // perpendicular on the element axis
              BuildBeam(_ptStart, _ptEnd, Vector3d.kZAxis, "AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4");
              break;
            default:
              Assert.IsTrue(false);
              break;
          }
          break;

        // 2) generate IFC file
        case 2:
          // mirror the beam and start points
          {
            // Every valid operation here mirrors, so matrixMirror is set on every path that does
            // not fail, and no mirror flag is kept.
            Matrix3d matrixMirror = null;
            switch (_nOperation)
            {
              case 0:
                matrixMirror = Matrix3d.GetMirroring(new Plane(new Point3d(0, 100, 0), Vector3d.kYAxis));
                AcAp.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,100 100,100 y ", false, false, true);
                break;
              case 1:
                matrixMirror = Matrix3d.GetMirroring(new Plane(Point3d.kOrigin, Vector3d.kXAxis));
                AcAp.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,0 0,100 y ", false, false, true);
                break;
              case 2:
                matrixMirror = Matrix3d.GetMirroring(new Plane(new Point3d(0, 0, -300), Vector3d.kZAxis));
                AcAp.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _3dmirror 0,0,-300 100,0,-300 0,100,-300 y ", false, false, true);
                break;
              default:
                Assert.IsTrue(false);
                break;
            }
            // The expected geometry is reflected in place with the command's matrix before the
            // export is queued.
            _ptStart.TransformBy(matrixMirror);
            _ptEnd.TransformBy(matrixMirror);
            _vNorm.TransformBy(matrixMirror);
            AcAp.DocumentManager.MdiActiveDocument.SendStringToExecute("ifcexport " + GetIFCFileName() + " metric ", false, false, true);
          }
          break;

        // 3) analyze IFC file
        case 3:
          // analyze created IFC file
          // delete any output elements from DB & cache (instances)
          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          // this is test code, so load the file directly
          EbInstanceModel.EarlyBindingInstanceModel.Read(GetIFCFileName());

          // The same beam/column/member fallback as the shortening test; exactly one exported
          // element is required.
          var dataByType = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
          if (0 == dataByType.Count)
          {
            dataByType = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcColumn");
          }
          if (0 == dataByType.Count)
          {
            dataByType = EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcMember");
          }
          Assert.IsTrue(dataByType.Count == 1);
          // check there is one beam and it's position data (object placement)
          Assert.IsTrue(dataByType.Values.First() is IFC2X3.IfcBuildingElement);
          IFC2X3.IfcBuildingElement buildingElement = dataByType.Values.First() as IFC2X3.IfcBuildingElement;
          // building product has object placement instead of it's own 3D world position
          IFCUtilities.TestIFCLocalPlacement3D(_ptStart, (_ptEnd - _ptStart).Normalize(), _vNorm, buildingElement.ObjectPlacement);
          // Mirroring preserves distances, so the expected extrusion length is still the
          // start-to-end distance, 300 for beam types 0 to 2.
          IFCUtilities.TestExtrusionLength(_ptStart.DistanceTo(_ptEnd), buildingElement);
          break;
      }

      // loop over all combinations of test elements and mirroring
      // steps 1/2/3 - different operation
      if (nCurrStep < 0 || nCurrStep > 3)
      {
        // Cycles through 4 beam types × 3 operations = 12 runs, ending the same way with a return
        // of 0.
        nCurrStep = 0;

        // 0/1/2 operation
        _nOperation++;
        if (_nOperation > 2)
        {
          _nOperation = 0;
          _nBeamType++;
          if (_nBeamType > 3)
          {
            // all test cases have been emit
            nCurrStep = -1;
          }
        }

        if (nCurrStep >= 0)
        {
          Utilities.Cleanup();
        }
      }
      nCurrStep++;
      return nCurrStep;
    }
    #endregion

    #region Private members

    private string GetIFCFileName()
    {
      // Every export and read in both tests uses this single path.
      return _tempPath + _ifFileName;
    }

    private ObjectId BuildBeam(Point3d ptStart, Point3d ptEnd, Vector3d vNormal, string strProfile)
    {
      // The document is locked around the write and unlocked after the transaction block is
      // disposed; the new beam's id is returned so callers can add shortenings to it.
      DocumentManager.LockCurrentDocument();

      ObjectId objBeamID;
      using (TransactionManager.StartTransaction())
      {
        objBeamID = Utilities.CreateBeam(ptStart, ptEnd, vNormal, strProfile, "ASTMA992");
      }

      DocumentManager.UnlockCurrentDocument();
      return objBeamID;
    }

    private const string _ifFileName = "test_mirr.ifc";
    private static string _tempPath = "";
    /// <summary>
    /// The static fields carry the current combination and the expected geometry between the
    /// separate calls of a step sequence.
    /// </summary>
    private static int _nBeamType = 0;
    private static int _nOperation = 0;
    private static Point3d _ptStart = null;
    private static Point3d _ptEnd = null;
    private static Vector3d _vNorm = null;
    private static Plane[] _planes = null;
    /// <summary>
    /// Tolerance shared by all codirection and plane-matching checks.
    /// </summary>
    private static Tol _tol = new Tol(0.01, 0.01);
    /// <summary>
    /// True only after a mirror operation in the shortening test; it decides whether the axis is
    /// checked against vCross or -vCross.
    /// </summary>
    private static bool _bMirrored = false;
    #endregion
  }
}
