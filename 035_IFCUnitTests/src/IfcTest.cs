/*
 * Runs round-trip tests of the IFC export against the open test drawing. Each test method is a
 * small state machine: it receives the current step number, performs one stage and returns the
 * next step. Creation stages build steel or concrete elements in the drawing, and ExportCurrModel
 * saves the drawing and runs the export command for a fabrication or coordination view. Import
 * stages parse the resulting file into the static early-binding instance model and query it by
 * entity type. Checks compare entity counts, placements, extrusions, profiles and property values
 * with numbers fixed by the creation code, mostly within the shared 0.001 tolerance. Init saves
 * and overrides drawing defaults before each test, and the class cleanup writes them back.
 */
#region includes
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.TransactionManagement;
using ObjectId = Autodesk.AdvanceSteel.CADLink.Database.ObjectId;

using IFCPlugin;
#endregion

namespace IFCUnitTests
{
  /// <summary>
  /// Summary description for IFCTest
  /// </summary>
  [TestClass]
  public class IFCTest
  {
    /// <summary>
    /// Shared tolerance with three uses: it is handed to IFCUtilities.Tol in Init, it is the delta
    /// of most AreEqual checks, and it is the expected value of the LayoutTolerance property on
    /// imported elements. Changing it therefore also changes what those property checks expect.
    /// </summary>
    const double _dTol = 0.001;

    /// <summary>
    /// Plate size and beam length handed to Utilities.TestCreateBeamAndPlate in
    /// IFCExpImpOfSingleBeamAndPlate. TestIFCBasicImportFunc only counts the resulting entities, so
    /// these values are not compared again after import.
    /// </summary>
    const int plateLength = 300;
    const int plateWidth = 200;
    const int beamLength = 1000;

    /// <summary>
    /// Element category recorded for each element of the multi-profile test. kUnknown is the reset
    /// value in the creation loop. It is also what GetCreationValueIndex keeps for an imported
    /// element that is neither IfcMember, IfcBeam nor IfcColumn, and such an element then matches
    /// no entry, because every stored entry ends up with one of the three concrete categories.
    /// </summary>
    enum eCrationDefaultType
    {
      kUnknown,
      kBeam,
      kColumn,
      kMember
    };

    /// <summary>
    /// Creation record for one of the 30 elements made by CreateElementsWithVariousProfiles: its
    /// two end points, the profile name expected in the IFC file and its category. Import checks
    /// look a record up by category plus profile name and take the expected extrusion depth from
    /// the distance between the two points.
    /// </summary>
    struct CreationValues
    {
      public Point3d ptStart;
      public Point3d ptEnd;
      public string strProfName;
      public eCrationDefaultType itemType;
    };

    /// <summary>
    /// Base path of the exported files, rebuilt in Init before every test. The drawing is saved to
    /// exactly this path, and the IFC file is read from it with ".ifc" appended.
    /// </summary>
    string m_strPath =
      "";

    /// <summary>
    /// Drawing defaults captured in Init before they are overridden, so the class cleanup can write
    /// them back. _EPDMode is only read in Init, not changed; IFCTestAssembly reads it again before
    /// setting it.
    /// </summary>
    int _nSilent;
    int _PostNumberSolution;
    int _SinglePartNumberingMethod;
    int _MainPartNumberingMethod;
    int _EPDMode;

    #region Additional test attributes

    /// <summary>
    /// Runs before every test. Builds the export path from the temp folder and the current drawing
    /// name. Then, under a document lock and one transaction, it stores each default it changes
    /// into its field before writing the test value: silent mode on, post-number solution none, and
    /// fixed single-part and main-part numbering methods. Last, it sets the utility tolerance and
    /// empties the instance model.
    /// </summary>
    [TestInitialize()]
    public void Init()
    {
      // GetTempPath returns a path that ends with a directory separator, so the drawing name can
      // be appended directly.
      m_strPath =
        System.IO.Path.GetTempPath();
      m_strPath +=
        Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("DWGNAME");

      //
      // Deactivate all dialogues. If they will be activated this will block testing.
      //
      DocumentManager.LockCurrentDocument();
      using (Autodesk.AdvanceSteel.CADLink.TransactionManagement.Transaction trans =
        Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction())
      {
        // Each get comes before its set, so the field holds the value that was current before the
        // test. Swapping the two calls would store the test value instead, and the class cleanup
        // would then restore that test value.
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.getDwgDataDefault("C0_SilentMode", ref _nSilent);
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_SilentMode",
          1);

        // The numbering enums are kept as plain integers in the drawing defaults, hence the casts
        // to int before each set.
        int eSol =
         (int)Autodesk.AdvanceSteel.Connection.ConnectionAutomator.PostSolveSolution.None;
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.getDwgDataDefault("C0_PostNumberSolution", ref _PostNumberSolution);
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_PostNumberSolution",
          eSol);

        eSol =
          (int)Autodesk.AdvanceSteel.Numbering.NumberingAutomator.PartSingleNumbering.PrefixTestMain;
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.getDwgDataDefault("C0_SinglePartNumberingMethod", ref _SinglePartNumberingMethod);
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_SinglePartNumberingMethod",
          eSol);

        eSol =
          (int)Autodesk.AdvanceSteel.Numbering.NumberingAutomator.PartMainNumbering.BestCost;
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.getDwgDataDefault("C0_MainPartNumberingMethod", ref _MainPartNumberingMethod);
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_MainPartNumberingMethod",
          eSol);

        // The equal-part mode is only captured here. Tests that run equal-part detection change it
        // later, and the class cleanup writes this captured value back.
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.getDwgDataDefault("C0_EPDMode", ref _EPDMode);
      }
      DocumentManager.UnlockCurrentDocument();

      // The tolerance is set after the transaction, so the utility comparisons use the same 0.001
      // tolerance as the assertions in this class.
      IFCUtilities.Tol = _dTol;
      // Empties the parsed instance model so that counts from GetDataByType start from nothing in
      // each test.
      EbInstanceModel.EarlyBindingInstanceModel.Reset();
    }

    /// <summary>
    /// Initalise static instance of this model classes
    /// </summary>
    [ClassInitialize()]
    public static void ClassInit(TestContext tc)
    {
      // Opens the test drawing once for the whole class. Each test creates its own elements in it,
      // and TestCleanup clears them again after the test.
      Utilities.OpenTestModel("model_mm");
    }


    /// <summary>
    /// Use ClassCleanup to run code after all tests have run
    /// </summary>
    [ClassCleanup()]
    public void Cleanup()
    {
      //
      // Clear created data
      //
      Utilities.Cleanup();

      // Writes the saved numbering and mode defaults back, using the same lock-and-transaction
      // pattern Init used to change them. It then empties the instance model and closes the
      // drawing that ClassInit opened.
      DocumentManager.LockCurrentDocument();
      using (Autodesk.AdvanceSteel.CADLink.TransactionManagement.Transaction trans =
        Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction())
      {
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.getDwgDataDefault("C0_SilentMode", ref _nSilent);
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_SilentMode",
          1);
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_SilentMode",
          _nSilent);
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_PostNumberSolution",
          _PostNumberSolution);

        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_SinglePartNumberingMethod",
          _SinglePartNumberingMethod);

        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_MainPartNumberingMethod",
          _MainPartNumberingMethod);

        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_EPDMode", _EPDMode);
      }
      DocumentManager.UnlockCurrentDocument();

      EbInstanceModel.EarlyBindingInstanceModel.Reset();

      Utilities.CloseCurrentModel();
    }

    /// <summary>
    /// Use TestCleanup to run code after each test has run
    /// </summary>
    [TestCleanup()]
    public void TestCleanup()
    {
      //
      // Clear created data
      //
      Utilities.Cleanup();

      // Because this method clears the parsed model as well as the drawing,
      // IFCExpImpOfNotchedPlate can call it directly between its two sub-cases and start the
      // second one from a clean state.
      EbInstanceModel.EarlyBindingInstanceModel.Reset();
    }
    #endregion

    /// <summary>
    /// Every test method follows this stepping pattern: the caller passes the current step, one
    /// stage runs, and the incremented step is returned. The last stage sets nCurrStep to -1, so
    /// the returned value is 0 again, and a step number that matches no case only advances the
    /// counter. Here step 0 creates a beam and a plate and exports them; step 1 imports the file
    /// and counts the entities.
    /// </summary>
    [TestMethod]
    public int IFCExpImpOfSingleBeamAndPlate(int nCurrStep)
    {
      switch (nCurrStep)
      {
        case 0:
          // create test elements for export test
          Utilities.TestCreateBeamAndPlate(plateLength, plateWidth, beamLength);

          ExportCurrModel();
          break;
        case 1:
          ImportModel();

          // TestIFCBasicImportFunc reads the file once more itself, checks only that there is one
          // beam and one plate, and clears the drawing when it is done.
          TestIFCBasicImportFunc();

          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          nCurrStep = -1;
          break;
      }
      return ++nCurrStep;
    }
    /// <summary>
    /// Creates two beams 1000 long with the default profile of Utilities.CreateBeam, the second one
    /// shifted 1000 in y from the first.
    /// </summary>
    [TestMethod]
    public int IFCExpImpTestProfReusage(int nCurrStep)
    {
      switch (nCurrStep)
      {
        case 0:
          // create test elements for export test
          DocumentManager.LockCurrentDocument();
          using (Autodesk.AdvanceSteel.CADLink.TransactionManagement.Transaction trans =
            Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction())
          {
            Point3d ptStart =
              new Point3d(0.0, 0.0, 0.0);
            Point3d ptEnd =
              new Point3d(1000, 0.0, 0.0);
            Utilities.CreateBeam(ptStart, ptEnd);
            // Both ends move by the same 1000 in y, so the second beam runs parallel to the first.
            ptStart.y += 1000;
            ptEnd.y += 1000;
            Utilities.CreateBeam(ptStart, ptEnd);

            ExportCurrModel();
          }
          DocumentManager.UnlockCurrentDocument();
          break;
        case 1:
          ImportModel();

          {
            IDictionary<uint, EbInstanceModel.P21Instance> beams =
              EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcIShapeProfileDef");
            // Exactly one I-shape profile definition for two beams means the export writes the
            // profile once and refers to it from both beams. A second IfcIShapeProfileDef would
            // fail this check.
            Assert.IsTrue(1 == beams.Count);
          }

          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          nCurrStep = -1;
          break;
      }
      return ++nCurrStep;
    }
    /// <summary>
    /// Create a number of test beams with variouse beam profiles
    /// </summary>
    [TestMethod]
    public int IFCExpImpMultipleBeamsProfiles(int nCurrStep)
    {
      switch (nCurrStep)
      {
        case 0:
          // create elements for export test
          CreateElementsWithVariousProfiles();

          // The creation step also fills the static _creationValues table, which
          // TestImportBeamsWithVariousProfiles reads in step 1 to find each element's expected
          // length and type.
          ExportCurrModel();
          break;
        case 1:
          ImportModel();

          TestImportBeamsWithVariousProfiles();

          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          nCurrStep = -1;
          break;
      }
      return ++nCurrStep;
    }
    #region beam tests
    /// <summary>
    /// Exports one HEA100 beam from (100,150,200) to (1100,150,200). The import step expects that
    /// start point as the placement location, with axis (-1,0,0) and reference direction (0,-1,0).
    /// It passes true as the first argument, so PieceMark and PrelimMark are not checked; no
    /// equal-part detection runs in this test.
    /// </summary>
    [TestMethod]
    public int IFCSingleBeamExportImport(int nCurrStep)
    {
      switch (nCurrStep)
      {
        case 0:
          CreateBeam();

          ExportCurrModel();
          break;
        case 1:
          ImportModel();

          Point3d ptOrig =
            new Point3d(100, 150, 200);
          TestSingleBeamProfileAndProperties(
            true, ptOrig, new Vector3d(-1, 0, 0), new Vector3d(0, -1, 0));

          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          nCurrStep = -1;
          break;
      }
      return ++nCurrStep;
    }
    /// <summary>
    /// Four pairs of create/export and import/check stages on the same beam line: rotation 315 or
    /// 45, each without and then with mirroring. The location always stays (100,150,200). Changing
    /// 315 to 45 flips the sign of the z part of the reference direction. Mirroring negates the
    /// axis and the whole reference direction, e.g. 315 gives (0,-0.707,-0.707) and 315 mirrored
    /// gives (0,0.707,0.707). The value 0.707 lies within 0.001 of cos 45° (0.70711).
    /// </summary>
    [TestMethod]
    public int IFCBeamJustification(int nCurrStep)
    {
      switch (nCurrStep)
      {
        case 0:
          CreateRotatedBeam(315.0, false);

          ExportCurrModel();
          break;
        case 1:
          ImportModel();

          TestBeamsJustification(new IFC2X3.IfcCartesianPoint(100, 150, 200),
            new IFC2X3.IfcDirection(-1, 0, 0),
            new IFC2X3.IfcDirection(0, -0.707, -0.707));

          // ImportModel at the start of this step has already cleared the drawing. Step 2
          // therefore creates its beam in an empty drawing, and the single-IfcBeam count still
          // holds.
          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          break;
        case 2:
          CreateRotatedBeam(45.0, false);

          ExportCurrModel();
          break;
        case 3:
          ImportModel();

          TestBeamsJustification(new IFC2X3.IfcCartesianPoint(100, 150, 200),
          new IFC2X3.IfcDirection(-1, 0, 0),
            new IFC2X3.IfcDirection(0, -0.707, 0.707));

          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          break;
        case 4:
          CreateRotatedBeam(315.0, true);

          ExportCurrModel();
          break;
        case 5:
          ImportModel();

          TestBeamsJustification(new IFC2X3.IfcCartesianPoint(100, 150, 200),
            new IFC2X3.IfcDirection(1, 0, 0),
            new IFC2X3.IfcDirection(0, 0.707, 0.707));

          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          break;
        case 6:
          CreateRotatedBeam(45.0, true);

          ExportCurrModel();
          break;
        case 7:
          ImportModel();

          TestBeamsJustification(new IFC2X3.IfcCartesianPoint(100, 150, 200),
            new IFC2X3.IfcDirection(1, 0, 0),
            new IFC2X3.IfcDirection(0, 0.707, -0.707));

          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          // nCurrStep is set to -1 only after the eighth stage, so the returned step is 0 once all
          // four orientations have been checked.
          nCurrStep = -1;
          break;
      }
      return ++nCurrStep;
    }
    #endregion

    #region plate tests
    [TestMethod]
    public int IFCPlateExportImport(int nCurrStep)
    {
      switch (nCurrStep)
      {
        case 0:
          {
            CreatePlate();

            ExportCurrModel();
          }
          break;
        case 1:
          {
            // This step does not call ImportModel. TestIFCSinglePlateImport reads the file itself
            // and clears the drawing afterwards.
            TestIFCSinglePlateImport();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }
      return ++nCurrStep;
    }

    /// <summary>
    /// Create a sloped plate and export and import as IfcPlate. Test transformation 
    /// matrix.
    /// </summary>
    [TestMethod]
    public int IFCSlopedPlateWithJustification(int nCurrStep)
    {
      switch (nCurrStep)
      {
        case 0:
          {
            CreatePlate2();

            ExportCurrModel();
          }
          break;
        case 1:
          {
            // As in IFCPlateExportImport, the check reads the file itself instead of going through
            // ImportModel, so the drawing is not cleared before reading; TestCleanup clears it
            // after the test.
            TestIFCSlopedPlateImport();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }
      return ++nCurrStep;
    }
    #endregion

    #region plate fillet tests
    /// <summary>
    /// Exports a plate with two fillet features. TestPlateFillets reads the file itself and expects
    /// one IfcOpeningElement per feature.
    /// </summary>
    [TestMethod]
    public int IFCPlateFillet(int nCurrStep)
    {
      switch (nCurrStep)
      {
        case 0:
          {
            CreateFilletedPlate();

            ExportCurrModel();
          }
          break;
        case 1:
          {
            TestPlateFillets();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }
    #endregion

    /// <summary>
    /// Create an assembly with subelement, additional part details (not connected with
    /// the assembly) and a connection
    /// </summary>
    [TestMethod]
    public int IFCTestAssembly(int nCurrStep)
    {
      // Four stages: step 0 creates the assembly and runs equal-part detection with mode 1, step 1
      // runs detection again with mode 0, step 2 exports, and step 3 imports and checks. The
      // numbered marks that step 3 checks depend on both detection runs having finished before the
      // export.
      switch (nCurrStep)
      {
        case 0:
          CreateAssemblyModel();

          //
          // force single part
          //
          DocumentManager.LockCurrentDocument();
          using (LockDocumentForScope LockScope =
            new LockDocumentForScope())
          {
            using (Transaction trans = TransactionManager.StartTransaction())
            {
              // Captures the mode again just before overriding it, so the class cleanup restores
              // the value that was current at this point.
              Autodesk.AdvanceSteel.Utils.DatabaseUtils.getDwgDataDefault("C0_EPDMode", ref _EPDMode);
              Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_EPDMode", 1);

              // Detection runs here with mode 1. Step 1 repeats the same command with mode 0, so
              // both passes have run before the export in step 2.
              Autodesk.AdvanceSteel.Application.CastorCommand.RunCommand("AstM5equalpartsDetect");
            }
            DocumentManager.UnlockCurrentDocument();
          }
          break;
        case 1:
          {
            DocumentManager.LockCurrentDocument();
            using (LockDocumentForScope LockScope =
              new LockDocumentForScope())
            {
              using (Transaction trans = TransactionManager.StartTransaction())
              {
                Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_EPDMode", 0);

                Autodesk.AdvanceSteel.Application.CastorCommand.RunCommand("AstM5equalpartsDetect");
              }
              DocumentManager.UnlockCurrentDocument();
            }
          }
          break;
        case 2:
          ExportCurrModel();
          break;
        case 3:
          ImportModel();

          TestAssemblyImport();

          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          nCurrStep = -1;
          break;
      }
      return ++nCurrStep;
    }

    /// <summary>
    /// Create a compound beam (not supported)
    /// </summary>
    [TestMethod()]
    [Ignore]
    public int IFCTestCompoundBeam(int nCurrStep)
    {
      // The runner skips this test because it is marked Ignore. When it is run, step 1 expects the
      // compound beam to export as two IfcBeam entities with U100 profiles, as
      // TestCompoundBeamImport checks.
      switch (nCurrStep)
      {
        case 0:
          CreateCompoundModel();

          ExportCurrModel();
          break;
        case 1:
          ImportModel();

          TestCompoundBeamImport();

          EbInstanceModel.EarlyBindingInstanceModel.Reset();
          nCurrStep = -1;
          break;
      }
      return ++nCurrStep;
    }
    /// <summary>
    /// Test for computation of offsets of a tapered beam
    /// </summary>
    [TestMethod]
    public int IFCTestTaperedBeam(int nCurrStep)
    {
      // Only cases 0 and 3 exist. Steps 1 and 2 match no case and just advance the counter, so the
      // import happens on the fourth call.
      switch (nCurrStep)
      {
        case 0:
          {
            CreateTaperedModel();

            ExportCurrModel();
          }
          break;
        case 3:
          {
            ImportModel();

            TestTaperedBeamImport();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }
      return ++nCurrStep;
    }
    #region Notch Plate
    /// <summary>
    /// Create a Plate with notch and export/import for two cases:
    /// 
    /// - TVQ notch
    /// - TGstraight
    /// </summary>
    [TestMethod]
    public int IFCExpImpOfNotchedPlate(int nCurrStep)
    {
      // Two sub-cases share this method: steps 0/1 use the rectangular notch and steps 2/3 the
      // triangular one. CreateNotchedPlate branches on 0 versus any other step, and
      // TestIfcNotchedPlateImport branches on 1 versus any other step, so each pair must keep
      // these step numbers.
      switch (nCurrStep)
      {
        case 0:
          CreateNotchedPlate(nCurrStep);

          //
          // export
          //
          ExportCurrModel();
          break;
        case 1:
          //
          // import and test
          //
          ImportModel();

          TestIfcNotchedPlateImport(nCurrStep);

          // Clears the drawing and the parsed model. Step 2 then starts from an empty drawing, and
          // the single-plate and single-opening counts hold again.
          TestCleanup();
          break;
        case 2:
          {
            CreateNotchedPlate(nCurrStep);

            //
            // export
            //
            ExportCurrModel();
          }
          break;
        case 3:
          {
            //
            // import and test
            //
            ImportModel();

            TestIfcNotchedPlateImport(nCurrStep);

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }
    #endregion

    /// <summary>
    /// For test purposes
    /// Create an assembly and export with IFCExportCV and establish equal parts
    /// - single part: EMO and BestQuality
    /// - main part: EMO and BestQuality
    /// </summary>
    [TestMethod]
    public int IFC_CV_BeamAndPlates(int nCurrStep)
    {
      // Step 0 builds the model and starts single-part detection, step 1 starts main-part
      // detection, step 2 exports in the coordination view and step 3 checks. The detection
      // helpers queue their command with SendStringToExecute, which does not run it inside the
      // call. Each following stage therefore comes in a later step, after the queued command has
      // had the chance to run.
      switch (nCurrStep)
      {
        case 0:
          {
            CreateAssemblyModelForMVDTests();

            RunSPEqualPartDetection();
          }
          break;
        case 1:
          {
            RunMPEqualPartDetection();
          }
          break;
        case 2:
          {
            ExportCurrModel(IFCPlugin.ViewType.kCoordination);
          }
          break;
        case 3:
          {
            ImportModel();

            TestImport_IFC_CV_BeamAndPlates();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }
    /// <summary>
    /// For test purposes
    /// Create an assembly and export with IFCExport and establish equal parts
    /// - single part: EMO and BestQuality
    /// - main part: EMO and BestQuality
    /// </summary>
    [TestMethod]
    public int IFC_FV_BeamAndPlates(int nCurrStep)
    {
      // Same model and stages as IFC_CV_BeamAndPlates, but exported in the fabrication view. The
      // expected entity counts differ accordingly, as TestImport_IFC_FV_BeamAndPlates shows.
      switch (nCurrStep)
      {
        case 0:
          {
            CreateAssemblyModelForMVDTests();

            RunSPEqualPartDetection();
          }
          break;
        case 1:
          {
            RunMPEqualPartDetection();
          }
          break;
        case 2:
          {
            ExportCurrModel(IFCPlugin.ViewType.kFabrication);
          }
          break;
        case 3:
          {

            ImportModel();

            TestImport_IFC_FV_BeamAndPlates();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }
    /// <summary>
    /// Create an assembly with member parts with profile that is not defined in AISC
    /// library
    /// </summary>
    [TestMethod]
    public int IFC_CV_TestAISCPSetMissing(int nCurrStep)
    {
      // Exports the same model without any numbering step. The test passes only if no property set
      // carrying the name prefix checked in TestImport_IFC_CV_TestAISCPSetMissing appears in the
      // file.
      switch (nCurrStep)
      {
        case 0:
          {
            CreateAssemblyModelForMVDTests();

            ExportCurrModel(IFCPlugin.ViewType.kCoordination);
          }
          break;
        case 1:
          {

            ImportModel();

            TestImport_IFC_CV_TestAISCPSetMissing();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }
    /// <summary>
    /// Create a slab plate with some properties and test their existence in export
    /// </summary>
    [TestMethod]
    public int IFC_CV_TestSlab(int nCurrStep)
    {
      // Passes when the coordination-view file holds one IfcSlab and a Pset_SlabCommon property
      // set with exactly 10 properties.
      switch (nCurrStep)
      {
        case 0:
          {
            Utilities.CreateSlab();
            ExportCurrModel(IFCPlugin.ViewType.kCoordination);
          }
          break;
        case 1:
          {
            ImportModel();

            TestImport_IFC_CV_TestSlab();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }
    /// <summary>
    /// Create a wall plate with some properties and test their existence in export
    /// </summary>
    [TestMethod]
    public int IFC_CV_TestWall(int nCurrStep)
    {
      // Same scheme as the slab test, applied to IfcWall and Pset_WallCommon.
      switch (nCurrStep)
      {
        case 0:
          {
            Utilities.CreateWall();

            ExportCurrModel(IFCPlugin.ViewType.kCoordination);
          }
          break;
        case 1:
          {
            ImportModel();

            TestImport_IFC_CV_TestWall();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }
    /// <summary>
    /// Create an isolated foot element
    /// </summary>
    [TestMethod]
    public int IFC_CV_TestIsolatedFooting(int nCurrStep)
    {
      // The import check only counts the footings: exactly one IfcFooting must come through.
      switch (nCurrStep)
      {
        case 0:
          {
            Utilities.CreateIsolatedFooting();

            ExportCurrModel(IFCPlugin.ViewType.kCoordination);
          }
          break;
        case 1:
          {
            ImportModel();

            TestImport_IFC_CV_TestIsolatedFooting();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }
    /// <summary>
    /// Create a concrete beam. This should be exported as IfcBeam
    /// </summary>
    [TestMethod]
    public int IFC_CV_TestConcreteBeam(int nCurrStep)
    {
      // Shares TestImport_IFC_CV_TestBeam with the continuous footing test, which requires exactly
      // one IfcBeam after import.
      switch (nCurrStep)
      {
        case 0:
          {
            Utilities.CreateConcreteBeam();

            ExportCurrModel(IFCPlugin.ViewType.kCoordination);
          }
          break;
        case 1:
          {
            ImportModel();

            TestImport_IFC_CV_TestBeam();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }
    /// <summary>
    /// Create a continuous foot element
    /// </summary>
    [TestMethod]
    public int IFC_CV_TestContinuousFooting(int nCurrStep)
    {
      // The continuous footing is checked with the beam check, so it must arrive as exactly one
      // IfcBeam.
      switch (nCurrStep)
      {
        case 0:
          {
            Utilities.CreateContinuousFooting();

            ExportCurrModel(IFCPlugin.ViewType.kCoordination);
          }
          break;
        case 1:
          {
            ImportModel();

            TestImport_IFC_CV_TestBeam();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }
    /// <summary>
    /// No concrete part should be exported
    /// </summary>
    [TestMethod]
    public int IFC_FV_TestConcrete(int nCurrStep)
    {
      // Creates one element of each concrete kind and exports in the default fabrication view. The
      // check expects no IfcSlab, IfcWall, IfcBeam or IfcFooting at all, so any single concrete
      // element reaching the file fails it.
      switch (nCurrStep)
      {
        case 0:
          {
            Utilities.CreateSlab();

            Utilities.CreateWall();

            Utilities.CreateIsolatedFooting();

            Utilities.CreateContinuousFooting();

            Utilities.CreateConcreteBeam();

            ExportCurrModel();
          }
          break;
        case 1:
          {
            ImportModel();

            TestImport_IFC_FV_TestConcrete();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }
    /// <summary>
    /// Test various coating values
    /// </summary>
    [TestMethod]
    public int IFC_FV_TestCoating(int nCurrStep)
    {
      // Builds a plate with one bolt and an HEA100 beam, then sets a coating on the bolt and on
      // the beam. The plate gets no coating here. The model is exported in the fabrication view.
      switch (nCurrStep)
      {
        case 0:
          {
            DocumentManager.LockCurrentDocument();
            using (Transaction trans =
              TransactionManager.StartTransaction())
            {
              Point3d ptOrigin =
                new Point3d(0.0, 0.0, 0.0);
              Point3d ptEndBeam =
                new Point3d(1000, 0.0, 0.0);
              ObjectId id =
                Utilities.CreatePlate();
              string strProfHEA =
                "HEA  DIN18800-1#@§@#HEA100";
              ObjectId oBId =
                Utilities.CreateBeam(ptOrigin, ptEndBeam, 0, true, Vector3d.kZAxis, strProfHEA);

              Plate plate =
                DatabaseManager.Open(id) as Plate;
              // If this cast yields null, no bolt is created, and the later check for at least one
              // mechanical fastener fails.
              if (plate != null)
              {
                HashSet<FilerObject> homoParts =
                  new HashSet<FilerObject>();
                homoParts.Add(plate);
                FinitRectScrewBoltPattern finiteRectScrewBoltPattern1 =
                  Utilities.CreateFinitRectScrewBoltPattern(
                    new Point3d(0, 6000, 6), new Point3d(10, 6010, 6), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));
                // Nx and Ny of 1 make the pattern a single bolt inside the rectangle from
                // (0,6000,6) to (10,6010,6). It is connected on site to the plate alone.
                finiteRectScrewBoltPattern1.Nx = finiteRectScrewBoltPattern1.Ny = 1;
                finiteRectScrewBoltPattern1.Connect(homoParts.ToArray(), AtomicElement.eAssemblyLocation.kOnSite);
                finiteRectScrewBoltPattern1.Standard = "14399-4";
                finiteRectScrewBoltPattern1.Material = "10.9";
                finiteRectScrewBoltPattern1.BoltAssembly = "Mu2S";
                finiteRectScrewBoltPattern1.ScrewDiameter = 16.0;
                finiteRectScrewBoltPattern1.Coating = "Galvanised";
              }

              Beam Mbeam =
                DatabaseManager.Open(oBId) as Beam;
              if (Mbeam != null)
              {
                // The beam coating is the value TestImport_IFC_FV_TestCoating expects in the
                // beam's SequentialOrder property.
                Mbeam.Coating = "Black";
              }
            }
            DocumentManager.UnlockCurrentDocument();

            ExportCurrModel();
          }
          break;
        case 1:
          {
            ImportModel();

            TestImport_IFC_FV_TestCoating();

            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            nCurrStep = -1;
          }
          break;
      }

      return ++nCurrStep;
    }

    #region private methods
    #region creation
    /// <summary>
    /// Create a tapered beam
    /// </summary>
    void CreateTaperedModel()
    {
      // The tapered beam runs from x=100 to x=2500 at y=150 and z=200, so it is 2400 long.
      // TestTaperedBeamImport expects that length as the 2400 side of one plate's contour.
      DocumentManager.LockCurrentDocument();
      using (Transaction trans =
        TransactionManager.StartTransaction())
      {
        Point3d ptOrigin =
          new Point3d(100.0, 150.0, 200.0);
        Point3d ptEnd =
          new Point3d(2500.0, 150.0, 200.0);
        Utilities.CreateTaperedBeam(ptOrigin, ptEnd, Vector3d.kZAxis,
          100.0, 200.0, 25.0);
      }
      DocumentManager.UnlockCurrentDocument();
    }
    /// <summary>
    /// Check the equality of contour segments
    /// </summary>
    private bool CheckContour(IFC2X3.IfcPolyline ifcPoly, Polyline3d expectedPoly)
    {
      // Each IFC point must carry exactly two coordinates, which are compared with x and y of the
      // matching vertex; z of the expected polyline is never compared. A mismatch fails through an
      // assertion, so the method returns true whenever it returns at all. The callers' |= relies
      // on this to keep their flags set.
      int nCnt =
        expectedPoly.VertexCount;
      Assert.IsTrue(ifcPoly.Points.Count == nCnt);
      for (int i = 0; i < nCnt; i++)
      {
        Point3d pt;
        expectedPoly.GetVertexAt(i, out pt);
        IFC2X3.IfcLengthMeasure[] dirs =
          ifcPoly.Points[i].Coordinates.ToArray();
        Assert.IsTrue(dirs.Length == 2); // its a polyline
        Assert.IsTrue(IFCUtilities.IsEqual(dirs[0], pt.x));
        Assert.IsTrue(IFCUtilities.IsEqual(dirs[1], pt.y));
      }
      return true;
    }
    #endregion
    #region Import Checks
    /// <summary>
    /// Expects four IfcPlate and eight IfcFastener entities. Each plate is tried against four
    /// expected placements, and the first plate that matches a case sets that case's flag, records
    /// its GlobalId and stops later plates from being tried against it. After the loop all four
    /// flags must be set. Every IfcRelConnectsWithRealizingElements must then join two of those
    /// four plates through exactly one IfcFastener.
    /// </summary>
    void TestTaperedBeamImport()
    {
      //
      // test profile of IfpPlate
      //
      IDictionary<uint, EbInstanceModel.P21Instance> plates =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcPlate");
      IDictionary<uint, EbInstanceModel.P21Instance> fasteners =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcFastener");
      IDictionary<uint, EbInstanceModel.P21Instance> realisingAssembs =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcRelConnectsWithRealizingElements");
      Assert.IsTrue(4 == plates.Count);
      Assert.IsTrue(8
        == fasteners.Count);

      bool bFlPart1Tested =
        false;
      bool bForkPart1Tested =
        false;
      bool bForkPart2Tested =
        false;
      bool bWebTested =
        false;

      IFC2X3.IfcGloballyUniqueId flangePart1 =
        new IFC2X3.IfcGloballyUniqueId();
      IFC2X3.IfcGloballyUniqueId forkPart1 =
        new IFC2X3.IfcGloballyUniqueId();
      IFC2X3.IfcGloballyUniqueId forkPart2 =
        new IFC2X3.IfcGloballyUniqueId();
      IFC2X3.IfcGloballyUniqueId web =
        new IFC2X3.IfcGloballyUniqueId();

      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in plates)
      {
        if (keyInstance.Value is IFC2X3.IfcPlate)
        {
          IFC2X3.IfcPlate ifcEnt =
            keyInstance.Value as IFC2X3.IfcPlate;
          Assert.IsTrue(ifcEnt.ObjectPlacement is IFC2X3.IfcLocalPlacement);
          Assert.IsTrue(1 == ifcEnt.Representation.Representations.Count);
          IFC2X3.IfcRepresentation rep =
            ifcEnt.Representation.Representations[0];
          Assert.IsTrue(1 == rep.Items.Count);
          Assert.IsTrue(rep.Items[0] is IFC2X3.IfcExtrudedAreaSolid);
          IFC2X3.IfcExtrudedAreaSolid extrusion =
            rep.Items[0] as IFC2X3.IfcExtrudedAreaSolid;
          // The placement check's result is only stored, not asserted. A plate that is not this
          // part leaves the flag false and is tried against the next case instead.
          if (!bFlPart1Tested)
          {
            bFlPart1Tested =
              IFCUtilities.CheckExpectedPlacementAndExtrusion(ifcEnt.ObjectPlacement as IFC2X3.IfcLocalPlacement,
                extrusion.ExtrudedDirection, new Point3d(279.922, 0, 55),
                new Vector3d(0, 0, 1), new Vector3d(1, 0, 0), new Vector3d(0, 0, -1));
            if (bFlPart1Tested)
            {
              // def contour
              Polyline3d expected =
                new Polyline3d();
              expected.Append(new Point3d(0.000, 0.000, 0.000));
              expected.Append(new Point3d(100.000, 0.000, 0.000));
              // The 2400 side matches the beam length in CreateTaperedModel. The repeated first
              // vertex closes the contour, so five points are compared.
              expected.Append(new Point3d(100.000, 2400.000, 0.000));
              expected.Append(new Point3d(0.000, 2400.000, 0.000));
              expected.Append(new Point3d(0.000, 0.000, 0.000));
              Assert.IsTrue(extrusion.SweptArea is IFC2X3.IfcArbitraryClosedProfileDef);
              bFlPart1Tested |=
                CheckContour((IFC2X3.IfcPolyline)((IFC2X3.IfcArbitraryClosedProfileDef)extrusion.SweptArea).OuterCurve, expected);
              Assert.IsTrue(bFlPart1Tested);

              flangePart1 =
                ifcEnt.GlobalId;
            }
          }
          if (!bForkPart1Tested)
          {
            bForkPart1Tested =
              IFCUtilities.CheckExpectedPlacementAndExtrusion(ifcEnt.ObjectPlacement as IFC2X3.IfcLocalPlacement,
                extrusion.ExtrudedDirection, new Point3d(-100.077, 800, 0),
                new Vector3d(0, 0, 1), new Vector3d(0, 0, 1), new Vector3d(1, 0, 0));
            if (bForkPart1Tested)
            {
              Polyline3d expected =
                new Polyline3d();
              expected.Append(new Point3d(0.000, 0.000, 0.000));
              expected.Append(new Point3d(380.000, 0.000, 0.000));
              expected.Append(new Point3d(380.000, 800.000, 0.000));
              expected.Append(new Point3d(0.000, 800.000, 0.000));
              expected.Append(new Point3d(0.000, 0.000, 0.000));
              Assert.IsTrue(extrusion.SweptArea is IFC2X3.IfcArbitraryClosedProfileDef);
              bForkPart1Tested |=
                CheckContour((IFC2X3.IfcPolyline)((IFC2X3.IfcArbitraryClosedProfileDef)extrusion.SweptArea).OuterCurve, expected);
              Assert.IsTrue(bForkPart1Tested);

              forkPart1 =
                ifcEnt.GlobalId;
            }
          }
          if (!bForkPart2Tested)
          {
            bForkPart2Tested =
              IFCUtilities.CheckExpectedPlacementAndExtrusion(ifcEnt.ObjectPlacement as IFC2X3.IfcLocalPlacement,
                extrusion.ExtrudedDirection, new Point3d(-99.903, 1600, 0),
                new Vector3d(0, 0, 1), new Vector3d(0, 0, 1), new Vector3d(1, 0, 0));
            if (bForkPart2Tested)
            {
              Polyline3d expected =
                new Polyline3d();
              expected.Append(new Point3d(0.000, 0.000, 0.000));
              expected.Append(new Point3d(379.825, 0.000, 0.000));
              expected.Append(new Point3d(379.825, 800.000, 0.000));
              expected.Append(new Point3d(150.000, 800.000, 0.000));
              expected.Append(new Point3d(0.000, 0.000, 0.000));
              Assert.IsTrue(extrusion.SweptArea is IFC2X3.IfcArbitraryClosedProfileDef);
              bForkPart2Tested |=
                CheckContour((IFC2X3.IfcPolyline)((IFC2X3.IfcArbitraryClosedProfileDef)extrusion.SweptArea).OuterCurve, expected);
              Assert.IsTrue(bForkPart2Tested);

              forkPart2 =
                ifcEnt.GlobalId;
            }
          }
          if (!bWebTested)
          {
            bWebTested =
              IFCUtilities.CheckExpectedPlacementAndExtrusion(ifcEnt.ObjectPlacement as IFC2X3.IfcLocalPlacement,
                extrusion.ExtrudedDirection, new Point3d(0, 0, 0),
                new Vector3d(0, 0, 1), new Vector3d(0, 0, 1), new Vector3d(1, 0, 0));
            if (bWebTested)
            {
              Polyline3d expected =
                new Polyline3d();
              expected.Append(new Point3d(0.000, 0.000, 0.000));
              expected.Append(new Point3d(279.922, 0.000, 0.000));
              expected.Append(new Point3d(279.922, 800.000, 0.000));
              expected.Append(new Point3d(-100.000, 800.000, 0.000));
              expected.Append(new Point3d(0.000, 0.000, 0.000));
              Assert.IsTrue(extrusion.SweptArea is IFC2X3.IfcArbitraryClosedProfileDef);
              bWebTested |=
                CheckContour((IFC2X3.IfcPolyline)((IFC2X3.IfcArbitraryClosedProfileDef)extrusion.SweptArea).OuterCurve, expected);
              Assert.IsTrue(bWebTested);

              web =
                ifcEnt.GlobalId;
            }
          }
          // Whichever case it matched, every plate must be 10 deep and start its extrusion at its
          // own origin.
          Assert.AreEqual(10.0, extrusion.Depth, _dTol);
          IFCUtilities.TestIFCLocation(new Point3d(0, 0, 0), extrusion.Position.Location);
        }
      }
      // The non-short-circuit & evaluates all four flags, so any plate case left unmatched fails
      // here.
      Assert.IsTrue(bFlPart1Tested & bForkPart1Tested & bForkPart2Tested & bWebTested);

      // Each relation's related and relating element must be one of the four recorded GlobalIds.
      // The assertion above has already required all four matches, so every recorded id comes from
      // a real plate.
      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in realisingAssembs)
      {
        IFC2X3.IfcRelConnectsWithRealizingElements ifcEnt =
          keyInstance.Value as IFC2X3.IfcRelConnectsWithRealizingElements;
        Assert.IsTrue(ifcEnt.RealizingElements.Count == 1);
        Assert.IsTrue(ifcEnt.RealizingElements[0] is IFC2X3.IfcFastener);
        Assert.IsTrue(ifcEnt.RelatedElement is IFC2X3.IfcPlate);
        Assert.IsTrue(ifcEnt.RelatingElement is IFC2X3.IfcPlate);
        Assert.IsTrue(flangePart1 == ifcEnt.RelatedElement.GlobalId
          || forkPart1 == ifcEnt.RelatedElement.GlobalId
          || forkPart2 == ifcEnt.RelatedElement.GlobalId
          || web == ifcEnt.RelatedElement.GlobalId);
        Assert.IsTrue(flangePart1 == ifcEnt.RelatingElement.GlobalId
          || forkPart1 == ifcEnt.RelatingElement.GlobalId
          || forkPart2 == ifcEnt.RelatingElement.GlobalId
          || web == ifcEnt.RelatingElement.GlobalId);
      }
    }
    /// <summary>
    /// Compound beam 1000 long along x starting at (100,150,200). It is used only by the ignored
    /// IFCTestCompoundBeam.
    /// </summary>
    void CreateCompoundModel()
    {
      DocumentManager.LockCurrentDocument();
      using (Transaction trans =
        TransactionManager.StartTransaction())
      {
        Point3d ptOrigin1 =
          new Point3d(100, 150, 200);
        Point3d ptEnd1 =
          new Point3d(1100, 150, 200);
        Utilities.CreateCompoundBeam(ptOrigin1, ptEnd1, Vector3d.kZAxis);
      }
      DocumentManager.UnlockCurrentDocument();
    }
    /// <summary>
    /// Expects two IfcBeam entities, each 1000 deep with a U100 profile and the listed property
    /// values. The two axis flags work like the tapered-beam flags: each is set by the first beam
    /// that matches its placement, and both must be set at the end.
    /// </summary>
    void TestCompoundBeamImport()
    {
      IDictionary<uint, EbInstanceModel.P21Instance> beams =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
      Assert.IsTrue(2 == beams.Count);

      bool beamAxis1WasTested =
        false;
      bool beamAxis2WasTested =
        false;
      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in beams)
      {
        if (keyInstance.Value is IFC2X3.IfcBeam)
        {
          IFC2X3.IfcBeam ifcEnt =
            keyInstance.Value as IFC2X3.IfcBeam;
          Assert.IsTrue(ifcEnt.ObjectPlacement is IFC2X3.IfcLocalPlacement);
          Assert.IsTrue(1 == ifcEnt.Representation.Representations.Count);
          IFC2X3.IfcRepresentation rep =
            ifcEnt.Representation.Representations[0];
          Assert.IsTrue(1 == rep.Items.Count);
          Assert.IsTrue(rep.Items[0] is IFC2X3.IfcExtrudedAreaSolid);
          IFC2X3.IfcExtrudedAreaSolid extrusion =
            rep.Items[0] as IFC2X3.IfcExtrudedAreaSolid;
          Assert.AreEqual(1000, extrusion.Depth, _dTol);
          IFCUtilities.TestIFCLocation(new Point3d(0, 0, 0), extrusion.Position.Location);
          if (!beamAxis1WasTested)
            beamAxis1WasTested =
              IFCUtilities.CheckExpectedPlacementAndExtrusion(ifcEnt.ObjectPlacement as IFC2X3.IfcLocalPlacement,
              extrusion.ExtrudedDirection, new Point3d(-100, 0, 0), 
              new Vector3d(0, 0, -1), new Vector3d(-1, 0, 0), new Vector3d(0, 0, 0));
          if (!beamAxis2WasTested)
            beamAxis2WasTested =
              IFCUtilities.CheckExpectedPlacementAndExtrusion(ifcEnt.ObjectPlacement as IFC2X3.IfcLocalPlacement,
              extrusion.ExtrudedDirection, new Point3d(0, 0, 0), new Vector3d(0, 0, 1),
              new Vector3d(1, 0, 0), new Vector3d(0, 0, 0))
            ;
          // The profile values are checked on every beam, whichever placement it matched, so both
          // parts must carry the same U100 section.
          TestIFCUShapeProfile(
            extrusion.SweptArea as IFC2X3.IfcUShapeProfileDef,
            "U100",
            15.5,
            100,
            4.5,
            8.5,
            4.574,
            8.5,
            50,
            6);

          // PieceMark and PrelimMark are expected as "Not defined", which fits a test that runs no
          // numbering.
          Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "PieceMark", "Not defined"));
          Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "PrelimMark", "Not defined"));
          Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "MaterialID", "ASTMA992"));
          Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "LayoutTolerance", _dTol));
          Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "Status", "Default"));
          Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "Span", 1000.0));
        }
      }

      Assert.IsTrue(beamAxis1WasTested & beamAxis2WasTested);
    }

    /// <summary>
    /// HEA100 beam 1000 long along x at y=150 and z=200, with material "ASTMA992". These are the
    /// location, length and material that TestSingleBeamProfileAndProperties checks.
    /// </summary>
    void CreateBeam()
    {
      DocumentManager.LockCurrentDocument();
      using (Transaction trans =
        TransactionManager.StartTransaction())
      {
        Point3d ptOrigin =
          new Point3d(100, 150, 200);
        Point3d ptEnd =
          new Point3d(1100, 150, 200);
        // The profile string joins two parts with the #@§@# separator. Here the part after the
        // separator equals the profile name the import check expects, HEA100.
        string prof =
          "HEA  DIN18800-1#@§@#HEA100";
        Utilities.CreateBeam(ptOrigin, ptEnd, Vector3d.kZAxis, prof, "ASTMA992");
      }
      DocumentManager.UnlockCurrentDocument();
    }

    /// <summary>
    /// Same beam line and profile as CreateBeam, but with an angle (315 or 45 in the callers) and a
    /// mirror flag passed on to Utilities.CreateBeam. TestBeamsJustification checks the resulting
    /// axes.
    /// </summary>
    void CreateRotatedBeam(double dAngle, bool bMirrored)
    {
      DocumentManager.LockCurrentDocument();
      using (Transaction trans =
        TransactionManager.StartTransaction())
      {
        Point3d ptOrigin =
          new Point3d(100, 150, 200);
        Point3d ptEnd =
          new Point3d(1100, 150, 200);
        string prof =
          "HEA  DIN18800-1#@§@#HEA100";
        Utilities.CreateBeam(ptOrigin, ptEnd, dAngle, bMirrored, Vector3d.kZAxis, prof);
      }
      DocumentManager.UnlockCurrentDocument();
    }

    /// <summary>
    /// Check placement axes and location of the single exported beam
    /// </summary>
    void TestBeamsJustification(IFC2X3.IfcCartesianPoint location, IFC2X3.IfcDirection axis,
      IFC2X3.IfcDirection refAxis)
    {
      // Reads axis, reference direction and location straight from the placement's
      // Axis2Placement3D and compares each component within _dTol. Both the expected and the
      // actual values must have exactly three components, so a 2D point or direction fails.
      IDictionary<uint, EbInstanceModel.P21Instance> beams =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
      Assert.IsTrue(1 == beams.Count);

      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in beams)
      {
        IFC2X3.IfcBeam ifcEnt =
          keyInstance.Value as IFC2X3.IfcBeam;
        IFC2X3.IfcLocalPlacement placement =
          (IFC2X3.IfcLocalPlacement)ifcEnt.ObjectPlacement;
        IFC2X3.IfcDirection beamAxis =
          placement.RelativePlacement.AIfcAxis2Placement3D.Axis;
        IFC2X3.IfcDirection beamRefAxis =
          placement.RelativePlacement.AIfcAxis2Placement3D.RefDirection;
        IFC2X3.IfcCartesianPoint beamLocation =
          placement.RelativePlacement.AIfcAxis2Placement3D.Location;

        Assert.IsTrue(beamAxis.DirectionRatios.Count == 3);
        Assert.IsTrue(axis.DirectionRatios.Count == 3);
        Assert.AreEqual((double)axis.DirectionRatios[0], (double)beamAxis.DirectionRatios[0], _dTol);
        Assert.AreEqual((double)axis.DirectionRatios[1], (double)beamAxis.DirectionRatios[1], _dTol);
        Assert.AreEqual((double)axis.DirectionRatios[2], (double)beamAxis.DirectionRatios[2], _dTol);

        Assert.IsTrue(refAxis.DirectionRatios.Count == 3);
        Assert.IsTrue(beamRefAxis.DirectionRatios.Count == 3);
        Assert.AreEqual((double)refAxis.DirectionRatios[0], (double)beamRefAxis.DirectionRatios[0], _dTol);
        Assert.AreEqual((double)refAxis.DirectionRatios[1], (double)beamRefAxis.DirectionRatios[1], _dTol);
        Assert.AreEqual((double)refAxis.DirectionRatios[2], (double)beamRefAxis.DirectionRatios[2], _dTol);

        Assert.IsTrue(location.Coordinates.Count == 3);
        Assert.IsTrue(beamLocation.Coordinates.Count == 3);
        Assert.AreEqual((double)location.Coordinates[0], (double)beamLocation.Coordinates[0], _dTol);
        Assert.AreEqual((double)location.Coordinates[1], (double)beamLocation.Coordinates[1], _dTol);
        Assert.AreEqual((double)location.Coordinates[2], (double)beamLocation.Coordinates[2], _dTol);
      }
    }

    /// <summary>
    /// Checks the only IfcBeam. The placement must be the one the caller gives, and the beam must
    /// have one extruded solid 1000 deep that starts at its own origin and runs along (0,0,-1).
    /// Then the HEA100 I-shape values and the properties are checked. With bIgnoreNumbering false,
    /// PieceMark and PrelimMark must hold the numbered values; TestAssemblyImport, the caller that
    /// passes false, runs after equal-part detection.
    /// </summary>
    void TestSingleBeamProfileAndProperties(bool bIgnoreNumbering, Point3d ptOrig, 
      Vector3d axis, Vector3d refAxis)
    {
      IDictionary<uint, EbInstanceModel.P21Instance> beams =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
      Assert.IsTrue(1 == beams.Count);

      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in beams)
      {
        if (keyInstance.Value is IFC2X3.IfcBeam)
        {
          IFC2X3.IfcBeam ifcEnt =
            keyInstance.Value as IFC2X3.IfcBeam;
          IFCUtilities.TestIFCLocalPlacement3D(ptOrig, axis, refAxis, ifcEnt.ObjectPlacement);
          Assert.IsTrue(1 == ifcEnt.Representation.Representations.Count);
          IFC2X3.IfcRepresentation rep =
            ifcEnt.Representation.Representations[0];
          Assert.IsTrue(1 == rep.Items.Count);
          Assert.IsTrue(rep.Items[0] is IFC2X3.IfcExtrudedAreaSolid);
          IFC2X3.IfcExtrudedAreaSolid extrusion =
            rep.Items[0] as IFC2X3.IfcExtrudedAreaSolid;
          Assert.AreEqual(1000, extrusion.Depth, _dTol);
          IFCUtilities.TestIFCLocation(new Point3d(0, 0, 0), extrusion.Position.Location);
          IFCUtilities.TestIFCDirection(new Vector3d(0, 0, -1), extrusion.ExtrudedDirection);
          TestIFCIShapeProfile(extrusion.SweptArea);

          if (!bIgnoreNumbering)
          {
            Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "PieceMark", "TestPrefixTestSinglePartNo"));
            Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "PrelimMark", "TestPrelimNo"));
          }
          Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "MaterialID", "ASTMA992"));
          Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "LayoutTolerance", _dTol));
          Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "Status", "Default"));
          Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "Span", 1000.0));
        }
      }
    }

    /// <summary>
    /// Default expectation set for HEA100. It is used by the single-beam checks and by TestProfile
    /// for the I-shaped profiles of the multi-profile test.
    /// </summary>
    void TestIFCIShapeProfile(IFC2X3.IfcProfileDef profile)
    {
      TestIFCIShapeProfile(12.0, 8.0, 96.0, 100.0, 5.0, "HEA100",profile);
    }

    /// <summary>
    /// Fillet, flange, depth and width are compared within the tolerance, but the web thickness
    /// must equal dWeb exactly.
    /// </summary>
    void TestIFCIShapeProfile(double dFilletRad, double dFlange,
      double dDepth, double dWidth, double dWeb, string strProfName,IFC2X3.IfcProfileDef profile)
    {
      Assert.IsTrue(strProfName == (string)profile.ProfileName);
      Assert.IsTrue(profile is IFC2X3.IfcIShapeProfileDef);
      IFC2X3.IfcIShapeProfileDef iPof =
        profile as IFC2X3.IfcIShapeProfileDef;
      Assert.AreEqual(dFilletRad, iPof.FilletRadius, _dTol);
      Assert.AreEqual(dFlange, iPof.FlangeThickness, _dTol);
      Assert.AreEqual(dDepth, iPof.OverallDepth, _dTol);
      Assert.AreEqual(dWidth, iPof.OverallWidth, _dTol);
      Assert.IsTrue(dWeb == iPof.WebThickness);
    }

    /// <summary>
    /// Creates 30 elements in three groups of ten, each group cycling through the same ten profiles
    /// by index modulo 10. Elements 0-9 lie along x, 1000 long and 700 apart in y. After element 9
    /// the points become (-300,0,0)-(1000,0,1000), so elements 10-19 slope with length
    /// sqrt(1300²+1000²) ≈ 1640.12. After element 19 the points become (-500,0,0)-(-500,0,1000)
    /// with axis x, so elements 20-29 stand vertical and are 1000 long.
    /// </summary>
    void CreateElementsWithVariousProfiles()
    {
      DocumentManager.LockCurrentDocument();
      using (Transaction trans =
        TransactionManager.StartTransaction())
      {
        Point3d ptOrigin =
          new Point3d(0, 0, 0);
        Point3d ptEnd =
          new Point3d(1000, 0, 0);
        Vector3d axis =
          Vector3d.kZAxis;
        string strProf =
          "";
        // The count 30 must match the size of _creationValues and the loop bounds in
        // GetCreationValueIndex and TestEntitiesValidityProfileAndProperties.
        for (int i = 0; i < 30; ++i)
        {
          _creationValues[i].itemType = eCrationDefaultType.kUnknown;
          switch (i)
          {
            case 0:
            case 10:
            case 20:
              strProf =
                "HEA  DIN18800-1#@§@#HEA100";
              // The stored name is the name the IFC file is expected to carry. It is not always
              // the text after the separator: cases 3 and 6 expect "C3X3.5" and "FL 1/8X1/2".
              _creationValues[i].strProfName = "HEA100";
              break;
            case 1:
            case 11:
            case 21:
              strProf =
                "AISC 14.1 MT#@§@#MT 2X3";
              _creationValues[i].strProfName = "MT 2X3";
              break;
            case 2:
            case 12:
            case 22:
              strProf =
                "AISC 14.1 Angle equal#@§@#L2X2X1/8";
              _creationValues[i].strProfName = "L2X2X1/8";
              break;
            case 3:
            case 13:
            case 23:
              strProf =
                "AISC 14.1 C Channel#@§@#ChannelsC3X3.5";
              _creationValues[i].strProfName = "C3X3.5";
              break;
            case 4:
            case 14:
            case 24:
              strProf =
                "C nach DIN#@§@#C80X2";
              _creationValues[i].strProfName = "C80X2";
              break;
            case 5:
            case 15:
            case 25:
              strProf =
                "AISC RoundBar#@§@#RB 2 9/16";
              _creationValues[i].strProfName = "RB 2 9/16";
              break;
            case 6:
            case 16:
            case 26:
              strProf =
                "AISC Flat#@§@#Flat 1/8X1/2";
              _creationValues[i].strProfName = "FL 1/8X1/2";
              break;
            case 7:
            case 17:
            case 27:
              strProf =
                "AISC 14.1 HSSRectangular#@§@#HSS 2X1X1/8";
              _creationValues[i].strProfName = "HSS 2X1X1/8";
              break;
            case 8:
            case 18:
            case 28:
              strProf =
                "AISC 14.1 HSS Round#@§@#HSSRound 1.660x0.140";
              _creationValues[i].strProfName = "HSSRound 1.660x0.140";
              break;
            case 9:
            case 19:
            case 29:
              strProf =
                "Kingspan Insulated Roof Systems#@§@#KS1000 FC Box Profile - 34";
              _creationValues[i].strProfName = "KS1000 FC Box Profile - 34";
              break;
          }
          Utilities.CreateBeam(ptOrigin, ptEnd, axis, strProf, "ASTMA992");
          // New Point3d objects are stored because ptOrigin and ptEnd are mutated right after.
          // Storing the same objects would let the y shift change the recorded ends.
          _creationValues[i].ptStart = new Point3d(ptOrigin);
          _creationValues[i].ptEnd = new Point3d(ptEnd);
          // The shift happens before the reset below. For i = 9 and i = 19 the reset points
          // replace the shifted ones, so the next group starts again at y = 0.
          ptOrigin.y += 700;
          ptEnd.y += 700;

          //
          // beam, column and member
          //
          if (i < 10)
            _creationValues[i].itemType = eCrationDefaultType.kBeam;
          else if (i < 20)
            _creationValues[i].itemType = eCrationDefaultType.kMember;
          else
            _creationValues[i].itemType = eCrationDefaultType.kColumn;

          // modify position and rotation
          if (9 == i)
          {
            ptOrigin =
              new Point3d(-300, 0, 0);
            ptEnd =
              new Point3d(1000, 0, 1000);
          }
          if (19 == i)
          {
            ptOrigin =
              new Point3d(-500, 0, 0);
            ptEnd =
              new Point3d(-500, 0, 1000);
            axis =
              Vector3d.kXAxis;
          }
        }
      }
      DocumentManager.UnlockCurrentDocument();
    }

    /// <summary>
    /// Test the imported members, beams and columns created with various profiles
    /// </summary>
    void TestImportBeamsWithVariousProfiles()
    {
      // The three groups of ten created earlier must yield ten each of IfcMember, IfcBeam and
      // IfcColumn. Each dictionary then goes through the same per-entity check.
      IDictionary<uint, EbInstanceModel.P21Instance> members =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcMember");
      IDictionary<uint, EbInstanceModel.P21Instance> beams =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
      IDictionary<uint, EbInstanceModel.P21Instance> columns =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcColumn");
      Assert.IsTrue(10 == members.Count);
      Assert.IsTrue(10 == beams.Count);
      Assert.IsTrue(10 == columns.Count);

      TestEntitiesValidityProfileAndProperties(beams);
      TestEntitiesValidityProfileAndProperties(members);
      TestEntitiesValidityProfileAndProperties(columns);
    }

    /// <summary>
    /// Find the index of the creation values matching type and profile name of the element
    /// </summary>
    int GetCreationValueIndex(IFC2X3.IfcBuildingElement input)
    {
      // Matches on category and profile name together, because each profile occurs once per group.
      // For example, an IfcMember with profile "HEA100" finds entry 10, so its expected depth is
      // the sloped 1640.12. The search returns the first match in creation order, or -1 when
      // nothing matches or the element is none of the three types.
      Assert.IsTrue(1 == input.Representation.Representations.Count);
      Assert.IsTrue(1 == input.Representation.Representations[0].Items.Count);
      string strProfName =
        (string)(input.Representation.Representations[0].Items[0] as IFC2X3.IfcExtrudedAreaSolid).SweptArea.ProfileName;

      int nIndex = -1;
      eCrationDefaultType itemType =
        eCrationDefaultType.kUnknown;
      if (input is IFC2X3.IfcMember)
        itemType = eCrationDefaultType.kMember;
      else if (input is IFC2X3.IfcBeam)
        itemType = eCrationDefaultType.kBeam;
      else if (input is IFC2X3.IfcColumn)
        itemType = eCrationDefaultType.kColumn;

      for (int i = 0; i < 30; ++i)
      {
        if (itemType == _creationValues[i].itemType
          && _creationValues[i].strProfName == strProfName)
        {
          nIndex = i;
          break;
        }
      }
      return nIndex;
    }

    /// <summary>
    /// Test extrusion, profile and properties of the given entities
    /// </summary>
    void TestEntitiesValidityProfileAndProperties(IDictionary<uint, EbInstanceModel.P21Instance> ifcEnts)
    {
      // For each entity the expected extrusion depth is the distance between the stored creation
      // points, and the extrusion must start at its own origin and run along (0,0,-1). TestProfile
      // picks the profile check by type. An entity without a creation record fails at once. The
      // marks are expected as "Not defined", since this test runs no numbering.
      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in ifcEnts)
      {
        Point3d ptStart =
          new Point3d();
        Point3d ptEnd =
          new Point3d();
        IFC2X3.IfcRepresentation rep =
          new IFC2X3.IfcRepresentation();
        if (keyInstance.Value is IFC2X3.IfcBuildingElement)
        {
          IFC2X3.IfcBuildingElement ifcEnt =
            keyInstance.Value as IFC2X3.IfcBuildingElement;
          int nIndex =
            GetCreationValueIndex(ifcEnt);
          // Indexes outside 0..29 include the -1 that GetCreationValueIndex returns when it finds
          // no entry.
          if (nIndex > -1 && nIndex < 30)
          {
            ptStart = _creationValues[nIndex].ptStart;
            ptEnd = _creationValues[nIndex].ptEnd;
          }
          else
            Assert.IsTrue(false);
          rep =
            ifcEnt.Representation.Representations[0];
        }
        Assert.IsTrue(1 == rep.Items.Count);
        Assert.IsTrue(rep.Items[0] is IFC2X3.IfcExtrudedAreaSolid);
        IFC2X3.IfcExtrudedAreaSolid extrusion =
          rep.Items[0] as IFC2X3.IfcExtrudedAreaSolid;
        double dLength =
          (ptEnd - ptStart).GetLength();
        Assert.AreEqual((double)extrusion.Depth, dLength, _dTol);
        IFCUtilities.TestIFCLocation(new Point3d(0, 0, 0), extrusion.Position.Location);
        IFCUtilities.TestIFCDirection(new Vector3d(0, 0, -1), extrusion.ExtrudedDirection);
        TestProfile(extrusion.SweptArea);

        Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "PieceMark", "Not defined"));
        Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "PrelimMark", "Not defined"));
        Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "MaterialID", "ASTMA992"));
        Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "LayoutTolerance", _dTol));
        Assert.IsTrue(IFCUtilities.TestProperties(keyInstance.Key, "Status", "Default"));
      }
    }

    /// <summary>
    /// Saves the drawing to m_strPath in the newest format, then runs the export command for the
    /// chosen view with the same path and the "metric" argument. Any view other than coordination
    /// uses the fabrication command. ImportModel expects the result at m_strPath plus ".ifc".
    /// </summary>
    void ExportCurrModel(IFCPlugin.ViewType viewType =
      IFCPlugin.ViewType.kFabrication)
    {
      Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database.SaveAs(m_strPath,
        Autodesk.AutoCAD.DatabaseServices.DwgVersion.Newest);

      string att =
       "";
      switch (viewType)
      {
        case ViewType.kFabrication:
          att =
            "IFCExport ";
          break;
        case ViewType.kCoordination:
          att =
            "IFCExportCV ";
          break;
        default:
          att =
            "IFCExport ";
          break;
      }
      // The trailing space in each command name separates the name from the path argument.
      att += "" + m_strPath + " metric";
      Autodesk.AdvanceSteel.Application.CastorCommand.RunCommand(att);
    }

    /// <summary>
    /// Clears the elements created in the drawing before parsing, so the checks run against the
    /// file alone. The parsed entities stay in the static instance model until Reset is called.
    /// </summary>
    void ImportModel()
    {

      Utilities.Cleanup();

      EbInstanceModel.EarlyBindingInstanceModel.Read(m_strPath +
        ".ifc");
    }
    /// <summary>
    /// Default expectations for the C3X3.5 channel reached through TestProfile. The compound beam
    /// test calls the full overload with U100 values instead.
    /// </summary>
    void TestIFCUShapeProfile(IFC2X3.IfcUShapeProfileDef profile)
    {
      TestIFCUShapeProfile(profile, "C3X3.5", 11.252, 76.2, 3.467, 6.934, 9.462, 6.934, 34.798, 3.352);
    }
    /// <summary>
    /// All eight numeric values are compared within _dTol, but the profile name must match exactly.
    /// </summary>
    void TestIFCUShapeProfile(IFC2X3.IfcUShapeProfileDef profile, string strProfileName,
      double dGravityX, double dDepth, double dEdgeRad, double dFilletRad, double dFlangeSlope,
      double dFlangeThick, double dFlangeWidth, double dWebThickness)
    {
      Assert.IsTrue(strProfileName == (string)profile.ProfileName);
      Assert.AreEqual((double)profile.CentreOfGravityInX, dGravityX, _dTol);
      Assert.AreEqual((double)profile.Depth, dDepth, _dTol);
      Assert.AreEqual((double)profile.EdgeRadius, dEdgeRad, _dTol);
      Assert.AreEqual((double)profile.FilletRadius, dFilletRad, _dTol);
      Assert.AreEqual((double)profile.FlangeSlope, dFlangeSlope, _dTol);
      Assert.AreEqual((double)profile.FlangeThickness, dFlangeThick, _dTol);
      Assert.AreEqual((double)profile.FlangeWidth, dFlangeWidth, _dTol);
      Assert.AreEqual((double)profile.WebThickness, dWebThickness, _dTol);
    }
    /// <summary>
    /// Fixed expectations for the MT 2X3 tee of the multi-profile test. Both edge radii and the
    /// flange slope must be zero.
    /// </summary>
    void TestIFCTShapeProfile(IFC2X3.IfcTShapeProfileDef profile)
    {
      Assert.IsTrue("MT 2X3" == (string)profile.ProfileName);
      Assert.AreEqual((double)profile.Depth, 48.26, _dTol);
      Assert.AreEqual((double)profile.FilletRadius, 8.636, _dTol);
      Assert.AreEqual((double)profile.FlangeEdgeRadius, 0.0, _dTol);
      Assert.AreEqual((double)profile.FlangeSlope, 0.0, _dTol);
      Assert.AreEqual((double)profile.FlangeThickness, 4.064, _dTol);
      Assert.AreEqual((double)profile.FlangeWidth, 96.519, _dTol);
      Assert.AreEqual((double)profile.WebEdgeRadius, 0.0, _dTol);
      Assert.AreEqual((double)profile.WebThickness, 3.302, _dTol);
    }
    /// <summary>
    /// Each helper from here to the L-shape check compares one profile type of the multi-profile
    /// test with fixed values. They are reached only through TestProfile, which has already checked
    /// the type.
    /// </summary>
    void TestIfcCircleHollowProfileDef(IFC2X3.IfcCircleHollowProfileDef profile)
    {
      Assert.IsTrue("HSSRound 1.660x0.140" == (string)profile.ProfileName);
      Assert.AreEqual((double)profile.Radius, 21.082, _dTol);
      Assert.AreEqual((double)profile.WallThickness, 1.778, _dTol);
    }
    void TestIFCCircleProfileDef(IFC2X3.IfcCircleProfileDef profile)
    {
      Assert.IsTrue("RB 2 9/16" == (string)profile.ProfileName);
      Assert.AreEqual(32.543, (double)profile.Radius, _dTol);
    }
    void TestIFCCShapeProfileDef(IFC2X3.IfcCShapeProfileDef profile)
    {
      Assert.IsTrue("C80X2" == (string)profile.ProfileName);
      Assert.AreEqual(14.6, (double)profile.CentreOfGravityInX, _dTol);
      Assert.AreEqual(80, (double)profile.Depth, _dTol);
      Assert.AreEqual(2.0, (double)profile.Girth, _dTol);
      Assert.AreEqual(2.0, (double)profile.InternalFilletRadius, _dTol);
      Assert.AreEqual(2.0, (double)profile.WallThickness, _dTol);
      Assert.AreEqual(40, (double)profile.Width, _dTol);
    }
    void TestIFCRectangleHollowProfileDef(IFC2X3.IfcRectangleHollowProfileDef profile)
    {
      Assert.IsTrue("HSS 2X1X1/8" == (string)profile.ProfileName);
      Assert.AreEqual((double)profile.XDim, 25.4, _dTol);
      Assert.AreEqual((double)profile.YDim, 50.8, _dTol);
      Assert.AreEqual((double)profile.InnerFilletRadius, 4.445, _dTol);
      Assert.AreEqual((double)profile.OuterFilletRadius, 1.27, _dTol);
      Assert.AreEqual((double)profile.WallThickness, 3.175, _dTol);
    }
    void TestIFCRectangleProfileDef(IFC2X3.IfcRectangleProfileDef profile)
    {
      Assert.IsTrue("FL 1/8X1/2" == (string)profile.ProfileName);
      Assert.AreEqual((double)profile.XDim, 3.175, _dTol);
      Assert.AreEqual((double)profile.YDim, 12.7, _dTol);
    }
    /// <summary>
    /// The box profile must arrive as an arbitrary closed profile whose outer curve is a composite
    /// curve of exactly 210 segments; any other curve type fails.
    /// </summary>
    void TestIFCArbitraryClosedProfileDef(IFC2X3.IfcArbitraryClosedProfileDef profile)
    {
      Assert.IsTrue("KS1000 FC Box Profile - 34" == (string)profile.ProfileName);
      if (profile.OuterCurve is IFC2X3.IfcCompositeCurve)
      {
        Assert.AreEqual<int>((profile.OuterCurve as IFC2X3.IfcCompositeCurve).Segments.Count,
          210);
      }
      else
        Assert.IsTrue(false);
    }
    void TestIFCLShapeProfileDef(IFC2X3.IfcLShapeProfileDef profile)
    {
      Assert.IsTrue("L2X2X1/8" == (string)profile.ProfileName);
      Assert.AreEqual(13.563, (double)profile.CentreOfGravityInX, _dTol);
      Assert.AreEqual(13.563, (double)profile.CentreOfGravityInY, _dTol);
      Assert.AreEqual(50.8, (double)profile.Depth, _dTol);
      Assert.AreEqual(1.587, (double)profile.EdgeRadius, _dTol);
      Assert.AreEqual(3.175, (double)profile.FilletRadius, _dTol);
      // LegSlope must be absent (null) rather than zero.
      Assert.AreEqual<IFC2X3.IfcPlaneAngleMeasure>(profile.LegSlope, null);
      Assert.AreEqual(3.175, (double)profile.Thickness,_dTol);
      Assert.AreEqual(50.8, (double)profile.Width, _dTol);
    }
    /// <summary>
    /// Dispatch the profile test by profile type
    /// </summary>
    void TestProfile(IFC2X3.IfcProfileDef profile)
    {
      // Order matters here. In the IFC2X3 schema the hollow rectangle and hollow circle profiles
      // derive from the solid rectangle and circle profiles, and `is` also matches derived types,
      // so each hollow test must come before its solid one. A profile of none of these types fails
      // at the end.
      if (profile is IFC2X3.IfcRectangleHollowProfileDef)
      {
        TestIFCRectangleHollowProfileDef(profile as IFC2X3.IfcRectangleHollowProfileDef);
        return;
      }
      if (profile is IFC2X3.IfcUShapeProfileDef)
      {
        TestIFCUShapeProfile(profile as IFC2X3.IfcUShapeProfileDef);
        return;
      }
      if (profile is IFC2X3.IfcTShapeProfileDef)
      {
        TestIFCTShapeProfile(profile as IFC2X3.IfcTShapeProfileDef);
        return;
      }
      if (profile is IFC2X3.IfcIShapeProfileDef)
      {
        TestIFCIShapeProfile(profile);
        return;
      }
      if (profile is IFC2X3.IfcCircleHollowProfileDef)
      {
        TestIfcCircleHollowProfileDef(profile as IFC2X3.IfcCircleHollowProfileDef);
        return;
      }
      if (profile is IFC2X3.IfcLShapeProfileDef)
      {
        TestIFCLShapeProfileDef(profile as IFC2X3.IfcLShapeProfileDef);
        return;
      }
      if (profile is IFC2X3.IfcArbitraryClosedProfileDef)
      {
        TestIFCArbitraryClosedProfileDef(profile as IFC2X3.IfcArbitraryClosedProfileDef);
        return;
      }
      if (profile is IFC2X3.IfcRectangleProfileDef)
      {
        TestIFCRectangleProfileDef(profile as IFC2X3.IfcRectangleProfileDef);
        return;
      }
      if (profile is IFC2X3.IfcCShapeProfileDef)
      {
        TestIFCCShapeProfileDef(profile as IFC2X3.IfcCShapeProfileDef);
        return;
      }
      if (profile is IFC2X3.IfcCircleProfileDef)
      {
        TestIFCCircleProfileDef(profile as IFC2X3.IfcCircleProfileDef);
        return;
      }
      Assert.IsTrue(false);
    }
    /// <summary>
    /// Test import of a single beam and a single plate
    /// </summary>
    void TestIFCBasicImportFunc()
    {
      EbInstanceModel.EarlyBindingInstanceModel.Read(m_strPath + ".ifc");

      // Expects exactly one IfcBeam and one IfcPlate, the pair made by
      // Utilities.TestCreateBeamAndPlate, and clears the drawing when done.
      IDictionary<uint, EbInstanceModel.P21Instance> beams =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
      IDictionary<uint, EbInstanceModel.P21Instance> plates =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcPlate");
      Assert.IsTrue(1 == beams.Count);
      Assert.IsTrue(1 == plates.Count);

      Utilities.Cleanup();
    }
    /// <summary>
    /// Builds an HEA100 beam with properties and a horizontal plate in the z=248 plane, bolted in
    /// shop to the beam with a two-bolt pattern. It adds a second plate in the plane x=1100 through
    /// (1100,0,248), welded in shop to the beam at (1100,150,248). TestAssemblyImport expects these
    /// parts to come out as one assembly.
    /// </summary>
    void CreateAssemblyModel()
    {
      DocumentManager.LockCurrentDocument();
      using (Transaction trans =
        TransactionManager.StartTransaction())
      {
        Point3d ptBeamOrigin =
          new Point3d(100, 150, 200);
        Point3d ptBeamEnd =
          new Point3d(1100, 150, 200);
        string profstr =
          "HEA  DIN18800-1#@§@#HEA100";
        Beam beam =
          null;
        Utilities.CreateBeamWitProps(ptBeamOrigin, ptBeamEnd, Vector3d.kZAxis,
          profstr, out beam);
        // The out parameter must be filled, because the bolt and weld connections below need the
        // beam.
        Assert.IsTrue(null != beam);

        Point3d ptPlateOrigin =
          new Point3d(0, 0, 248);
        Point3d ptPlateEnd =
          new Point3d(200, 150, 0);
        Plate yzPlate =
          Utilities.CreatePlate(new Plane(ptPlateOrigin, new Vector3d(0.0, 0.0, 1.0)),
            ptPlateEnd);
        ptPlateOrigin = new Point3d(150.0, 0.0, 0.0);
        ptPlateEnd = new Point3d(1100.0, 0.0, 248.0);
        Plate xzPlate =
          Utilities.CreatePlate(new Plane(ptPlateEnd, new Vector3d(1.0, 0.0, 0.0)),
            ptPlateOrigin);
        // create bolts between beam flange and horizontal plate
        // screw
        HashSet<FilerObject> homoParts =
          new HashSet<FilerObject>();
        homoParts.Add(beam);
        homoParts.Add(yzPlate);
        // Nx=2 and Ny=1 give two bolts in the rectangle from (120,100) to (280,200) at z=248.
        FinitRectScrewBoltPattern finiteRectScrewBoltPattern1 =
          Utilities.CreateFinitRectScrewBoltPattern(
            new Point3d(120.0, 100.0, 248.0), new Point3d(280.0, 200.0, 248.0), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));
        ObjectId id1 =
          finiteRectScrewBoltPattern1.GetObjectId();
        finiteRectScrewBoltPattern1.Nx = 2;
        finiteRectScrewBoltPattern1.Ny = 1;
        finiteRectScrewBoltPattern1.Connect(homoParts.ToArray(),
          AtomicElement.eAssemblyLocation.kInShop);
        finiteRectScrewBoltPattern1.Standard = "14399-4";
        finiteRectScrewBoltPattern1.Material = "10.9";
        finiteRectScrewBoltPattern1.BoltAssembly = "Mu2S";
        finiteRectScrewBoltPattern1.ScrewDiameter = 16.0;

        HashSet<FilerObject> homoParts2 =
          new HashSet<FilerObject>();
        homoParts2.Add(beam);
        homoParts2.Add(xzPlate);
        WeldPoint weldPattern1 =
          Utilities.CreateWeldPattern(
            new Point3d(1100.0, 150.0, 248.0), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));
        weldPattern1.Connect(homoParts2.ToArray(),
          AtomicElement.eAssemblyLocation.kInShop);
      }
      DocumentManager.UnlockCurrentDocument();
    }

    /// <summary>
    /// Same beam, plates, bolts and weld as CreateAssemblyModel, except that the first beam is made
    /// through Utilities.CreateBeam with material "ASTMA992". A second HEA100 beam along y at x=600
    /// and z=296 joins the weld as a third part.
    /// </summary>
    void CreateAssemblyModelForMVDTests()
    {
      DocumentManager.LockCurrentDocument();
      using (Transaction trans =
        TransactionManager.StartTransaction())
      {
        Point3d ptBeamOrigin =
          new Point3d(100, 150, 200);
        Point3d ptBeamEnd =
          new Point3d(1100, 150, 200);
        string profstr =
          "HEA  DIN18800-1#@§@#HEA100";
        ObjectId beamId =
          Utilities.CreateBeam(ptBeamOrigin, ptBeamEnd, Vector3d.kZAxis,
          profstr, "ASTMA992");
        Beam beam =
          DatabaseManager.Open(beamId) as Beam;

        // this beams will not be connected by one plate to the other one
        ptBeamOrigin.Set(600, 400, 296);
        ptBeamEnd.Set(600, -180, 296);
        // beamId is reused here, so afterwards the first beam is reachable only through the beam
        // object opened above.
        beamId =
          Utilities.CreateBeam(ptBeamOrigin, ptBeamEnd, Vector3d.kZAxis,
          profstr, "ASTMA992");
        Beam beamCons1 =
          DatabaseManager.Open(beamId) as Beam;

        Point3d ptPlateOrigin =
          new Point3d(0, 0, 248);
        Point3d ptPlateEnd =
          new Point3d(200, 150, 0);
        Plate yzPlate =
          Utilities.CreatePlate(new Plane(ptPlateOrigin, new Vector3d(0.0, 0.0, 1.0)),
            ptPlateEnd);
        ptPlateOrigin = new Point3d(150.0, 0.0, 0.0);
        ptPlateEnd = new Point3d(1100.0, 0.0, 248.0);
        Plate xzPlate =
          Utilities.CreatePlate(new Plane(ptPlateEnd, new Vector3d(1.0, 0.0, 0.0)),
            ptPlateOrigin);
        // create bolts between beam flange and horizontal plate
        // screw
        HashSet<FilerObject> homoParts =
          new HashSet<FilerObject>();
        homoParts.Add(beam);
        homoParts.Add(yzPlate);
        FinitRectScrewBoltPattern finiteRectScrewBoltPattern1 =
          Utilities.CreateFinitRectScrewBoltPattern(
            new Point3d(120.0, 100.0, 248.0), new Point3d(280.0, 200.0, 248.0), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));
        ObjectId id1 =
          finiteRectScrewBoltPattern1.GetObjectId();
        finiteRectScrewBoltPattern1.Nx = 2;
        finiteRectScrewBoltPattern1.Ny = 1;
        finiteRectScrewBoltPattern1.Connect(homoParts.ToArray(),
          AtomicElement.eAssemblyLocation.kInShop);
        finiteRectScrewBoltPattern1.Standard = "14399-4";
        finiteRectScrewBoltPattern1.Material = "10.9";
        finiteRectScrewBoltPattern1.BoltAssembly = "Mu2S";
        finiteRectScrewBoltPattern1.ScrewDiameter = 16.0;

        HashSet<FilerObject> homoParts2 =
          new HashSet<FilerObject>();
        homoParts2.Add(beam);
        homoParts2.Add(xzPlate);
        homoParts2.Add(beamCons1);
        WeldPoint weldPattern1 =
          Utilities.CreateWeldPattern(
            new Point3d(1100.0, 150.0, 248.0), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));
        weldPattern1.Connect(homoParts2.ToArray(),
          AtomicElement.eAssemblyLocation.kInShop);
      }
      DocumentManager.UnlockCurrentDocument();
    }

    /// <summary>
    /// In the fabrication view the whole model must come out as one IfcElementAssembly. The
    /// expected counts are one beam, no IfcPlate and two IfcDiscreteAccessory, matching the two
    /// plates in the model, plus one IfcFastener and four IfcMechanicalFastener.
    /// </summary>
    void TestAssemblyImport()
    {
      IDictionary<uint, EbInstanceModel.P21Instance> beams =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
      IDictionary<uint, EbInstanceModel.P21Instance> plates =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcPlate");
      IDictionary<uint, EbInstanceModel.P21Instance> accs =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcDiscreteAccessory");
      IDictionary<uint, EbInstanceModel.P21Instance> fasters =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcFastener");
      IDictionary<uint, EbInstanceModel.P21Instance> mecfasters =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcMechanicalFastener");
      IDictionary<uint, EbInstanceModel.P21Instance> assems =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcElementAssembly");
      Assert.IsTrue(1 == beams.Count);
      Assert.IsTrue(0 == plates.Count);
      Assert.IsTrue(2 == accs.Count);
      Assert.IsTrue(1 == fasters.Count);
      Assert.IsTrue(4 == mecfasters.Count);
      Assert.IsTrue(1 == assems.Count);

      // Location (0,0,0) with axis (0,0,1) puts the beam at the identity.
      // TestAssemblyItemsAndProps expects the assembly at (100,150,200) with axes
      // (-1,0,0)/(0,-1,0), the placement the lone beam gets in IFCSingleBeamExportImport. Passing
      // false turns on the numbering checks.
      TestSingleBeamProfileAndProperties(
        false, new Point3d(0, 0, 0), new Vector3d(0, 0, 1), new Vector3d(1, 0, 0));

      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in assems)
      {
        TestAssemblyItemsAndProps(
          keyInstance.Key, keyInstance.Value);
      }
    }
    /// <summary>
    /// Counts the parts listed by the IfcRelAggregates relations that GetReferencedEntities returns
    /// for the assembly key. The count goes by exact runtime type: GetType equality files a derived
    /// entity only under its own type, so an IfcMechanicalFastener never adds to the IfcFastener
    /// count. The expected spread is one beam, one fastener, one mechanical fastener, two
    /// accessories and no plate.
    /// </summary>
    void TestAssemblyItemsAndProps(uint key, EbInstanceModel.P21Instance assembly)
    {
      IDictionary<uint, EbInstanceModel.P21Instance> rels =
        EbInstanceModel.EarlyBindingInstanceModel.GetReferencedEntities(key);
      int nCntPlates = 0;
      int nCntBeams = 0;
      int nCntMech = 0;
      int nCntFastners = 0;
      int nCntAccessory = 0;
      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in rels)
      {
        if (keyInstance.Value is IFC2X3.IfcRelAggregates)
        {
          IFC2X3.IfcRelAggregates ifcEnt =
            keyInstance.Value as IFC2X3.IfcRelAggregates;
          List<IFC2X3.IfcObjectDefinition> parts =
            ifcEnt.RelatedObjects;
          foreach (IFC2X3.IfcObjectDefinition oneEnt in parts)
          {
            Type tIfcEnt =
              oneEnt.GetType();
            if (tIfcEnt == typeof(IFC2X3.IfcPlate))
              ++nCntPlates;
            else if (tIfcEnt == typeof(IFC2X3.IfcBeam))
              ++nCntBeams;
            else if (tIfcEnt == typeof(IFC2X3.IfcMechanicalFastener))
              ++nCntMech;
            else if (tIfcEnt == typeof(IFC2X3.IfcFastener))
              ++nCntFastners;
            else if (tIfcEnt == typeof(IFC2X3.IfcDiscreteAccessory))
              ++nCntAccessory;
          }
        }
      }
      Assert.IsTrue(nCntMech == 1 && nCntPlates == 0
        && nCntBeams == 1 && nCntFastners == 1 && nCntAccessory == 2);

      // check placement of assembly
      IFC2X3.IfcElementAssembly ifcA =
        assembly as IFC2X3.IfcElementAssembly;
      Assert.IsTrue(ifcA.ObjectPlacement is IFC2X3.IfcLocalPlacement);
      // In this test the beam's world placement appears only here, because the beam itself is
      // checked at the identity.
      IFCUtilities.TestIFCLocalPlacement3D(
        new Point3d(100, 150, 200), new Vector3d(-1, 0, 0), new Vector3d(0, -1, 0), ifcA.ObjectPlacement);

      IFCUtilities.TestProperties(key, "StatusInformation", "Not defined");
      IFCUtilities.TestProperties(key, "PieceMark", "TestPrefixTestSinglePartNo");
      IFCUtilities.TestProperties(key, "MaterialID", "ASTMA992");
      IFCUtilities.TestProperties(key, "LayoutTolerance", _dTol);
      IFCUtilities.TestProperties(key, "OnSiteBy", "");
      IFCUtilities.TestProperties(key, "VersionNumber", "");
      IFCUtilities.TestProperties(key, "DrawingNumber", "");
      IFCUtilities.TestProperties(key, "MaterialType", "Steel");
    }
    #endregion

    /// <summary>
    /// Plate in a plane parallel to xy through (100,100,100), made by Utilities.CreatePlate and
    /// then set to thickness 50. TestIFCSinglePlateImport expects that thickness as the extrusion
    /// depth.
    /// </summary>
    void CreatePlate()
    {
      using (LockDocumentForScope LockScope =
        new LockDocumentForScope())
      {
        Point3d ptOrigin =
          new Point3d(100, 100, 100);
        Plane pl =
          new Plane(ptOrigin, Vector3d.kXAxis, Vector3d.kYAxis);
        Plate plate =
          Utilities.CreatePlate(pl, ptOrigin);
        plate.Thickness = 50.0;
      }
    }

    #region plate import and test
    /// <summary>
    /// Reads the file itself and expects one IfcOpeningElement per fillet feature, two in all. Each
    /// must be placed at (0,0,-0.01) with unrotated z and x axes, so the cut starts 0.01 below z=0,
    /// and must be extruded along z.
    /// </summary>
    void TestPlateFillets()
    {
      EbInstanceModel.EarlyBindingInstanceModel.Read(m_strPath +
        ".ifc");

      IDictionary<uint, EbInstanceModel.P21Instance> elements =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcOpeningElement");
      Assert.IsTrue(2 == elements.Count);

      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in elements)
      {
        if (keyInstance.Value is IFC2X3.IfcOpeningElement)
        {
          // first cutting solid of fillet feature
          IFC2X3.IfcOpeningElement ifcEnt =
            keyInstance.Value as IFC2X3.IfcOpeningElement;
          Point3d posLoc = new Point3d(0, 0, -0.01);
          IFCUtilities.TestIFCLocalPlacement3D(
            posLoc, Vector3d.kZAxis, Vector3d.kXAxis, ifcEnt.ObjectPlacement);
          Assert.IsTrue(1 == ifcEnt.Representation.Representations.Count);
          IFC2X3.IfcRepresentation rep =
            ifcEnt.Representation.Representations[0];
          Assert.IsTrue(1 == rep.Items.Count);
          Assert.IsTrue(rep.Items[0] is IFC2X3.IfcExtrudedAreaSolid);
          IFC2X3.IfcExtrudedAreaSolid extrusion =
            rep.Items[0] as IFC2X3.IfcExtrudedAreaSolid;
          Assert.AreEqual(20, extrusion.Depth, 0.1); // 20mm is a bit too much from computation; its 2*default plate depth
          IFCUtilities.TestIFCLocation(new Point3d(0, 0, 0), extrusion.Position.Location);
          IFCUtilities.TestIFCDirection(Vector3d.kZAxis, extrusion.ExtrudedDirection);
        }
      }
    }

    /// <summary>
    /// Create a plate with a contour notch; step 0 uses a rectangular notch, 
    /// other steps a triangular one
    /// </summary>
    void CreateNotchedPlate(int nStep)
    {
      // Plate 20 thick on the z=100 plane with the square contour (1000,1000)-(2000,2000). Step 0
      // notches it with a rectangle from (500,500) to (700,900) whose first point is repeated.
      // Other steps use a three-corner contour whose third vertex has z=300.
      DocumentManager.LockCurrentDocument();
      using (Transaction trans =
        TransactionManager.StartTransaction())
      {
        Point3d ptPlane =
          new Point3d(100, 100, 100);
        Vector3d xAxis =
          new Vector3d(1, 0, 0);
        Vector3d yAxis =
          new Vector3d(0, 1, 0);
        Plane pl =
          new Plane(ptPlane, xAxis, yAxis);
        Point3d[] points =
          new Point3d[]
          {
            new Point3d(1000, 1000, 100),
            new Point3d(2000, 1000, 100),
            new Point3d(2000, 2000, 100),
            new Point3d(1000, 2000, 100),
            new Point3d(1000, 1000, 100)
          };
        Polyline3d notchContour =
          new Polyline3d(true);
        if (0 == nStep)
        {
          notchContour.Append(new Point3d(500, 500, 0));
          notchContour.Append(new Point3d(700, 500, 0));
          notchContour.Append(new Point3d(700, 900, 0));
          notchContour.Append(new Point3d(500, 900, 0));
          notchContour.Append(new Point3d(500, 500, 0));
        }
        else
        {
          notchContour.Append(new Point3d(500, 500, 0));
          notchContour.Append(new Point3d(700, 500, 0));
          notchContour.Append(new Point3d(700, 900, 300));
          notchContour.Append(new Point3d(500, 500, 0));
        }
        Plate plate =
          new Plate(pl, points, 20.0);
        PlateContourNotch notch =
          new PlateContourNotch(notchContour, 0, true);
        Utilities.CreatePlate(plate);
        plate.AddFeature(notch);
      }
      DocumentManager.UnlockCurrentDocument();
    }

    /// <summary>
    /// Test the imported notched plate and its opening element
    /// </summary>
    void TestIfcNotchedPlateImport(int nStep)
    {
      // nStep is the import step: 1 for the rectangular notch and 3 for the triangular one. Only 1
      // is tested explicitly, so any other value gets the triangular expectations.
      IDictionary<uint, EbInstanceModel.P21Instance> plates =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcPlate");
      IDictionary<uint, EbInstanceModel.P21Instance> openings =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcOpeningElement");
      Assert.IsTrue(1 == plates.Count);
      Assert.IsTrue(1 == openings.Count);

      Polyline3d expected =
        new Polyline3d();
      if (1 == nStep)
      {
        // The 200 x 400 rectangular notch comes back grown by 0.001 on every side. Its points are
        // relative to an opening placed at the notch corner (500,500).
        expected.Append(new Point3d(-0.001, -0.001, 0));
        expected.Append(new Point3d(200.001, -0.001, 0));
        expected.Append(new Point3d(200.001, 400.001, 0));
        expected.Append(new Point3d(-0.001, 400.001, 0));
        expected.Append(new Point3d(-0.001, -0.001, 0));
      }
      else
      {
        expected.Append(new Point3d(499.998522967, 507.49875, 0));
        expected.Append(new Point3d(499.998522967, 492.49875, 0));
        expected.Append(new Point3d(700.001, 492.49875, 0));
        expected.Append(new Point3d(700.001, 1000, 0));
        expected.Append(new Point3d(657.598922967, 1000, 0));
        expected.Append(new Point3d(499.998522967, 507.49875, 0));
      }

      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in openings)
      {
        if (keyInstance.Value is IFC2X3.IfcOpeningElement)
        {
          IFC2X3.IfcOpeningElement ifcEnt =
            keyInstance.Value as IFC2X3.IfcOpeningElement;
          Point3d posLoc = null;
          // For the rectangle, the opening sits at (500,500,-0.1) and is 20.2 deep: the 20 plate
          // thickness plus 0.1 beyond each face. The triangular opening sits at the origin with
          // its contour points given directly, and its depth equals the thickness.
          if (1 == nStep)
            posLoc = new Point3d(500, 500, -0.1);
          else
            posLoc = new Point3d(0, 0, 0);
          Vector3d dirZ = new Vector3d(0, 0, 1);
          Vector3d dirX = new Vector3d(1, 0, 0);
          IFCUtilities.TestIFCLocalPlacement3D(
            posLoc, dirZ, dirX, ifcEnt.ObjectPlacement);
          Assert.IsTrue(1 == ifcEnt.Representation.Representations.Count);
          IFC2X3.IfcRepresentation rep =
            ifcEnt.Representation.Representations[0];
          Assert.IsTrue(1 == rep.Items.Count);
          Assert.IsTrue(rep.Items[0] is IFC2X3.IfcExtrudedAreaSolid);
          IFC2X3.IfcExtrudedAreaSolid extrusion =
            rep.Items[0] as IFC2X3.IfcExtrudedAreaSolid;
          if (1 == nStep)
            Assert.IsTrue(20.2 == (double)extrusion.Depth);
          else
            Assert.IsTrue(20 == (double)extrusion.Depth);
          Point3d loc = new Point3d(0, 0, 0);
          IFCUtilities.TestIFCLocation(loc, extrusion.Position.Location);
          Assert.IsTrue(((IFC2X3.IfcArbitraryClosedProfileDef)extrusion.SweptArea).OuterCurve is IFC2X3.IfcPolyline);
          IFC2X3.IfcPolyline contour =
            ((IFC2X3.IfcArbitraryClosedProfileDef)extrusion.SweptArea).OuterCurve as IFC2X3.IfcPolyline;
          if (1 == nStep)
            Assert.IsTrue(contour.Points.Count == 5);
          else
            Assert.IsTrue(contour.Points.Count == 6);
          CheckContour(contour, expected);
          IFCUtilities.TestIFCDirection(Vector3d.kZAxis, extrusion.ExtrudedDirection);
        }
      }

      // The plate keeps its square contour of five points, the first one repeated, placed at its
      // first corner (1000,1000,100). The notch appears only as the opening entity, not as a
      // change to the plate outline.
      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in plates)
      {
        if (keyInstance.Value is IFC2X3.IfcPlate)
        {
          IFC2X3.IfcPlate ifcEnt =
            keyInstance.Value as IFC2X3.IfcPlate;
          Point3d posLoc = new Point3d(1000, 1000, 100);
          Vector3d dirZ = new Vector3d(0, 0, 1);
          Vector3d dirX = new Vector3d(1, 0, 0);
          IFCUtilities.TestIFCLocalPlacement3D(
            posLoc, dirZ, dirX, ifcEnt.ObjectPlacement);
          Assert.IsTrue(1 == ifcEnt.Representation.Representations.Count);
          IFC2X3.IfcRepresentation rep =
            ifcEnt.Representation.Representations[0];
          Assert.IsTrue(1 == rep.Items.Count);
          Assert.IsTrue(rep.Items[0] is IFC2X3.IfcExtrudedAreaSolid);
          IFC2X3.IfcExtrudedAreaSolid extrusion =
            rep.Items[0] as IFC2X3.IfcExtrudedAreaSolid;
          Assert.IsTrue(20 == (double)extrusion.Depth);
          Point3d loc = new Point3d(0, 0, 0);
          IFCUtilities.TestIFCLocation(loc, extrusion.Position.Location);
          Assert.IsTrue(((IFC2X3.IfcArbitraryClosedProfileDef)extrusion.SweptArea).OuterCurve is IFC2X3.IfcPolyline);
          IFC2X3.IfcPolyline contour =
            ((IFC2X3.IfcArbitraryClosedProfileDef)extrusion.SweptArea).OuterCurve as IFC2X3.IfcPolyline;
          Assert.IsTrue(contour.Points.Count == 5);
          IFCUtilities.TestIFCDirection(Vector3d.kZAxis, extrusion.ExtrudedDirection);
        }
      }
    }
    #endregion
    #region plate export and test

    /// <summary>
    /// Create a plate with fillets
    /// </summary>
    void CreateFilletedPlate()
    {
      // 100 x 100 square plate, 20 thick, with two fillet features built from different arguments.
      // TestPlateFillets expects them as two openings.
      using (LockDocumentForScope LockScope =
        new LockDocumentForScope())
      {
        Point3d ptOrigin =
          new Point3d(100, 100, 100);
        Plane pl =
          new Plane(ptOrigin, Vector3d.kXAxis, Vector3d.kYAxis);
        Point3d[] points =
          new Point3d[5];
        points.SetValue(new Point3d(100, 100, 100), 0);
        points.SetValue(new Point3d(200, 100, 100), 1);
        points.SetValue(new Point3d(200, 200, 100), 2);
        points.SetValue(new Point3d(100, 200, 100), 3);
        points.SetValue(new Point3d(100, 100, 100), 4);
        Plate plate =
          new Plate(pl, points, 20.0);
        PlateFeatVertFillet filletFeat1 =
          new PlateFeatVertFillet(0, 2, 25.0,
            FilerObject.eFilletTypes.kChord);
        PlateFeatVertFillet filletFeat2 =
          new PlateFeatVertFillet(0, 3, 15.0,
            FilerObject.eFilletTypes.kAsymmetric);
        Utilities.CreatePlate(plate);
        plate.AddFeature(filletFeat1);
        plate.AddFeature(filletFeat2);
      }
    }
    #endregion
    #region test plate export and import
    /// <summary>
    /// Create a sloped plate
    /// </summary>
    void CreatePlate2()
    {
      // Rotates the plate 45 degrees about the y axis, then 45 degrees about the x axis. The
      // normal (0,0,1) becomes (0.707,0,0.707) and then (0.707,-0.5,0.5). The x direction (1,0,0)
      // becomes (0.707,0,-0.707) and then (0.707,0.5,-0.5). These are the dirZ and dirX that
      // TestIFCSlopedPlateImport expects.
      using (LockDocumentForScope LockScope =
        new LockDocumentForScope())
      {
        Point3d ptOrigin =
          new Point3d(100, 100, 100);
        Plane pl =
          new Plane(ptOrigin, Vector3d.kXAxis, Vector3d.kYAxis);
        Plate plate =
          new Plate(pl, ptOrigin);
        Matrix3d Matrix3dTran =
          new Matrix3d();
        // 45 * PI / 180 converts 45 degrees into the radians that SetToRotation takes.
        Matrix3dTran.SetToRotation(45 * Math.PI / 180, Vector3d.kYAxis);
        // The thickness is set before the transforms, and 50 is the extrusion depth the import
        // check expects.
        plate.Thickness = 50.0;
        plate.TransformBy(Matrix3dTran);
        Matrix3dTran.SetToRotation(45 * Math.PI / 180, Vector3d.kXAxis);
        plate.TransformBy(Matrix3dTran);
        plate.Portioning = 0.0;
        Utilities.CreatePlate(plate);
      }
    }
    /// <summary>
    /// Reads the file itself. The placement axes must be the rotated ones traced in CreatePlate2,
    /// and the depth must equal 50 exactly.
    /// </summary>
    void TestIFCSlopedPlateImport()
    {
      EbInstanceModel.EarlyBindingInstanceModel.Read(m_strPath + ".ifc");

      IDictionary<uint, EbInstanceModel.P21Instance> elements =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcPlate");
      Assert.IsTrue(1 == elements.Count);

      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in elements)
      {
        if (keyInstance.Value is IFC2X3.IfcPlate)
        {
          IFC2X3.IfcPlate ifcEnt =
            keyInstance.Value as IFC2X3.IfcPlate;
          Vector3d dirX = new Vector3d(0.707, 0.5, -0.5);
          Vector3d dirZ = new Vector3d(0.707, -0.5, 0.5);
          Point3d posLoc = new Point3d(176.776, 216.421, 66.421);
          IFCUtilities.TestIFCLocalPlacement3D(
            posLoc, dirZ, dirX, ifcEnt.ObjectPlacement);
          Assert.IsTrue(1 == ifcEnt.Representation.Representations.Count);
          IFC2X3.IfcRepresentation rep =
            ifcEnt.Representation.Representations[0];
          Assert.IsTrue(1 == rep.Items.Count);
          Assert.IsTrue(rep.Items[0] is IFC2X3.IfcExtrudedAreaSolid);
          IFC2X3.IfcExtrudedAreaSolid extrusion =
            rep.Items[0] as IFC2X3.IfcExtrudedAreaSolid;
          Assert.IsTrue(50 == extrusion.Depth);
          Point3d loc = new Point3d(0, 0, 0);
          IFCUtilities.TestIFCLocation(loc, extrusion.Position.Location);
          IFCUtilities.TestIFCDirection(Vector3d.kZAxis, extrusion.ExtrudedDirection);
        }
      }
    }

    /// <summary>
    /// test creation of a single IfcPlate
    /// </summary>
    void TestIFCSinglePlateImport()
    {
      // Expects the CreatePlate plate at (200,200,100) with unrotated axes and depth 50. The
      // drawing is cleared at the end, because the calling step never ran ImportModel.
      EbInstanceModel.EarlyBindingInstanceModel.Read(m_strPath + ".ifc");

      IDictionary<uint, EbInstanceModel.P21Instance> elements =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcPlate");
      Assert.IsTrue(1 == elements.Count);

      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in elements)
      {
        if (keyInstance.Value is IFC2X3.IfcPlate)
        {
          IFC2X3.IfcPlate ifcEnt =
            keyInstance.Value as IFC2X3.IfcPlate;
          Vector3d dirX = Vector3d.kXAxis;
          Vector3d dirZ = Vector3d.kZAxis;
          Point3d posLoc = new Point3d(200, 200, 100);
          IFCUtilities.TestIFCLocalPlacement3D(
            posLoc, dirZ, dirX, ifcEnt.ObjectPlacement);
          Assert.IsTrue(1 == ifcEnt.Representation.Representations.Count);
          IFC2X3.IfcRepresentation rep =
            ifcEnt.Representation.Representations[0];
          Assert.IsTrue(1 == rep.Items.Count);
          Assert.IsTrue(rep.Items[0] is IFC2X3.IfcExtrudedAreaSolid);
          IFC2X3.IfcExtrudedAreaSolid extrusion =
            rep.Items[0] as IFC2X3.IfcExtrudedAreaSolid;
          Assert.IsTrue(50 == extrusion.Depth);
          Point3d loc = new Point3d(0, 0, 0);
          IFCUtilities.TestIFCLocation(loc, extrusion.Position.Location);
          IFCUtilities.TestIFCDirection(Vector3d.kZAxis, extrusion.ExtrudedDirection);
        }
      }

      Utilities.Cleanup();
    }
    #endregion

    /// <summary>
    /// Run part numbering with single part method: best cost
    /// </summary>
    void RunSPEqualPartDetection()
    {
      // Sets the equal-part mode to 1 and queues the detection command. SendStringToExecute does
      // not run the command before this method returns, so callers put the next stage in a later
      // step. The trailing space ends the command input.
      DocumentManager.LockCurrentDocument();
      using (Transaction trans =
        TransactionManager.StartTransaction())
      {
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_EPDMode", 1);
        Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.SendStringToExecute("AstM5equalpartsDetect ", 
          false, false, true);
      }
      DocumentManager.UnlockCurrentDocument();
    }
    /// <summary>
    /// Run part numbering with main part method: best cost
    /// </summary>
    void RunMPEqualPartDetection()
    {
      // Mode 0 for the main-part pass, called one step after RunSPEqualPartDetection. Neither
      // helper restores the mode; the class cleanup writes back the value Init saved.
      DocumentManager.LockCurrentDocument();
      using (Transaction trans =
        TransactionManager.StartTransaction())
      {
        Autodesk.AdvanceSteel.Utils.DatabaseUtils.setDwgDataDefault("C0_EPDMode", 0);
        Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.SendStringToExecute("AstM5equalpartsDetect ", 
          false, false, true);
      }
      DocumentManager.UnlockCurrentDocument();
    }

    #region test Coordination View results
    /// <summary>
    /// The header's first FILE_DESCRIPTION must name the coordination view. First() throws when the
    /// header has none, so the null test only covers a failed cast. The coordination view keeps
    /// both beams and both plates as separate entities and writes no assemblies or accessories.
    /// </summary>
    void TestImport_IFC_CV_BeamAndPlates()
    {
      EbInstanceModel.HeaderInstance header =
        EbInstanceModel.HeaderSection.HeaderInstances.Where(x => x is EbInstanceModel.FILE_DESCRIPTION).First() as EbInstanceModel.HeaderInstance;
      if(null != header)
      {
        Assert.IsTrue((string)(header as EbInstanceModel.FILE_DESCRIPTION).DESCRIPTION.First() == "ViewDefinition[CoordinationView_V2.0]");
      }
      IDictionary<uint, EbInstanceModel.P21Instance> beams =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
      IDictionary<uint, EbInstanceModel.P21Instance> plates =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcPlate");
      IDictionary<uint, EbInstanceModel.P21Instance> fasteners =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcFastener");
      IDictionary<uint, EbInstanceModel.P21Instance> mfasteners =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcMechanicalFastener");
      IDictionary<uint, EbInstanceModel.P21Instance> assemblies =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcElementAssembly");
      IDictionary<uint, EbInstanceModel.P21Instance> accessories =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcDiscreteAccessory");

      Assert.IsTrue(2 == beams.Count);
      Assert.IsTrue(2 == plates.Count);
      Assert.IsTrue(1 == fasteners.Count);
      Assert.IsTrue(4 == mfasteners.Count);
      Assert.IsTrue(0 == assemblies.Count);
      Assert.IsTrue(0 == accessories.Count);
    }
    /// <summary>
    /// Fabrication-view counterpart of the check above. The header must name the fabrication view,
    /// and the same model is expected as one beam, no plate, one assembly and three accessories,
    /// with the same fastener counts.
    /// </summary>
    void TestImport_IFC_FV_BeamAndPlates()
    {
      EbInstanceModel.HeaderInstance header =
         EbInstanceModel.HeaderSection.HeaderInstances.Where(x => x is EbInstanceModel.FILE_DESCRIPTION).First() as EbInstanceModel.HeaderInstance;
      if (null != header)
      {
        Assert.IsTrue((string)(header as EbInstanceModel.FILE_DESCRIPTION).DESCRIPTION.First() == "ViewDefinition[SteelFabricationView]");
      }
      IDictionary<uint, EbInstanceModel.P21Instance> beams =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
      IDictionary<uint, EbInstanceModel.P21Instance> plates =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcPlate");
      IDictionary<uint, EbInstanceModel.P21Instance> fasteners =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcFastener");
      IDictionary<uint, EbInstanceModel.P21Instance> mfasteners =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcMechanicalFastener");
      IDictionary<uint, EbInstanceModel.P21Instance> assemblies =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcElementAssembly");
      IDictionary<uint, EbInstanceModel.P21Instance> accessories =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcDiscreteAccessory");

      Assert.IsTrue(1 == beams.Count);
      Assert.IsTrue(0 == plates.Count);
      Assert.IsTrue(1 == fasteners.Count);
      Assert.IsTrue(4 == mfasteners.Count);
      Assert.IsTrue(1 == assemblies.Count);
      Assert.IsTrue(3 == accessories.Count);
    }
    /// <summary>
    /// Test IFC CV with 
    /// - beams with and without profile (test all MEMBER profiles)
    /// - plates with and without profile (test all other profiles). Each case test that an
    ///   IfcProperties with not defined profile exists
    /// </summary>
    void TestImport_IFC_CV_TestAISCPSetMissing()
    {
      // Walks every property relation and fails at the first property set whose name starts with
      // this prefix. A file without property relations passes.
      IDictionary<uint, EbInstanceModel.P21Instance> ents =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcRelDefinesByProperties");

      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in ents)
      {
        IFC2X3.IfcRelDefinesByProperties relDefProps =
          keyInstance.Value as IFC2X3.IfcRelDefinesByProperties;
        if (null != relDefProps)
        {
          IFC2X3.IfcPropertySet props =
            relDefProps.RelatingPropertyDefinition as IFC2X3.IfcPropertySet;
          string pSetName =
            ((EbInstanceModel.STRING)props.Name).Value.ToString();
          if (pSetName.StartsWith("AISC_EM11_Pset"))
          {
            // no AISC-EM11-Pset shall exist
            Assert.IsTrue(false);
            return;
          }
        }
      }
    }
    /// <summary>
    /// Test definition of IfcElementQuantity
    /// </summary>
    void TestImport_IFC_CV_TestSlab()
    {
      // Needs one IfcSlab and a Pset_SlabCommon property set with exactly 10 properties. Each
      // matching set overwrites the flag, so when several sets carry that name, the last one
      // decides.
      IDictionary<uint, EbInstanceModel.P21Instance> ents =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcSlab");

      Assert.IsTrue(1 == ents.Count);

      bool bPSetTested = false;
      IDictionary<uint, EbInstanceModel.P21Instance> relDeps =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcRelDefinesByProperties");
      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in relDeps)
      {
        IFC2X3.IfcRelDefinesByProperties relDefProps =
          keyInstance.Value as IFC2X3.IfcRelDefinesByProperties;
        if (null != relDefProps)
        {
          IFC2X3.IfcPropertySet props =
            relDefProps.RelatingPropertyDefinition as IFC2X3.IfcPropertySet;
          string pSetName =
            ((EbInstanceModel.STRING)props.Name).Value.ToString();
          if (pSetName == "Pset_SlabCommon")
          {
            bPSetTested = true;
            if (10 != props.HasProperties.Count)
            {
              bPSetTested = false;
            }
          }
        }
      }
      Assert.IsTrue(bPSetTested);
    }
    /// <summary>
    /// Test definition of IfcElementQuantity
    /// </summary>
    void TestImport_IFC_CV_TestWall()
    {
      // Same scheme as the slab check, applied to IfcWall and Pset_WallCommon.
      IDictionary<uint, EbInstanceModel.P21Instance> ents =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcWall");

      Assert.IsTrue(1 == ents.Count);

      bool bPSetTested = false;
      IDictionary<uint, EbInstanceModel.P21Instance> relDeps =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcRelDefinesByProperties");
      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in relDeps)
      {
        IFC2X3.IfcRelDefinesByProperties relDefProps =
          keyInstance.Value as IFC2X3.IfcRelDefinesByProperties;
        if (null != relDefProps)
        {
          IFC2X3.IfcPropertySet props =
            relDefProps.RelatingPropertyDefinition as IFC2X3.IfcPropertySet;
          string pSetName =
            ((EbInstanceModel.STRING)props.Name).Value.ToString();
          if (pSetName == "Pset_WallCommon")
          {
            bPSetTested = true;
            if (10 != props.HasProperties.Count)
            {
              bPSetTested = false;
            }
          }
        }
      }
      Assert.IsTrue(bPSetTested);
    }
    /// <summary>
    /// Test export/import of isolated footings
    /// </summary>
    void TestImport_IFC_CV_TestIsolatedFooting()
    {
      // Only the count is checked: exactly one IfcFooting.
      IDictionary<uint, EbInstanceModel.P21Instance> ents =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcFooting");

      Assert.IsTrue(1 == ents.Count);
    }
    /// <summary>
    /// Test export/import of beam
    /// </summary>
    void TestImport_IFC_CV_TestBeam()
    {
      // Shared by the concrete beam and continuous footing tests. Only the IfcBeam count is
      // checked.
      IDictionary<uint, EbInstanceModel.P21Instance> ents =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");

      Assert.IsTrue(1 == ents.Count);
    }

    #endregion
    #region test Fabrication view results
    /// <summary>
    /// Fabrication view export:
    /// ==> no concrete parts
    /// </summary>
    void TestImport_IFC_FV_TestConcrete()
    {
      // Each of the four concrete entity types created by IFC_FV_TestConcrete must be absent. The
      // same dictionary variable is refilled for each query.
      IDictionary<uint, EbInstanceModel.P21Instance> ents =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcSlab");

      Assert.IsTrue(0 == ents.Count);

      ents =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcWall");

      Assert.IsTrue(0 == ents.Count);

      ents =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");

      Assert.IsTrue(0 == ents.Count);

      ents =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcFooting");

      Assert.IsTrue(0 == ents.Count);
    }
    /// <summary>
    /// Fabrication view export:
    /// ==> analyse coating
    /// </summary>
    void TestImport_IFC_FV_TestCoating()
    {
      // Needs one beam, one plate and at least one mechanical fastener, plus the surface-treatment
      // property set named below somewhere in the file. The coating values are then read from the
      // SequentialOrder property: "Black" on the beam, "None" on the plate, and the same value on
      // every mechanical fastener.
      IDictionary<uint, EbInstanceModel.P21Instance> lsBeams =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcBeam");
      IDictionary<uint, EbInstanceModel.P21Instance> lsPlates =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcPlate");
      IDictionary<uint, EbInstanceModel.P21Instance> lsBolts =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcMechanicalFastener");

      Assert.IsTrue(1 == lsBeams.Count);
      Assert.IsTrue(1 == lsPlates.Count);
      Assert.IsTrue(0 < lsBolts.Count);

      // search for one property definition from AISC set
      bool bPropFound =
        false;
      IDictionary<uint, EbInstanceModel.P21Instance> relDeps =
        EbInstanceModel.EarlyBindingInstanceModel.GetDataByType("IfcRelDefinesByProperties");
      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> keyInstance in relDeps)
      {
        IFC2X3.IfcRelDefinesByProperties relDefProps =
          keyInstance.Value as IFC2X3.IfcRelDefinesByProperties;
        if (null != relDefProps)
        {
          IFC2X3.IfcPropertySet props =
            relDefProps.RelatingPropertyDefinition as IFC2X3.IfcPropertySet;
          string pSetName =
            ((EbInstanceModel.STRING)props.Name).Value.ToString();
          if (pSetName == "AISC_EM11_Pset_SurfaceTreatment")
          {
            bPropFound = true;
          }
        }
      }
      Assert.IsTrue(bPropFound);

      // test properties of beam
      KeyValuePair<uint,EbInstanceModel.P21Instance> firstInstance =
        lsBeams.First();
      bool bCoatingProperty =
        IFCUtilities.TestProperties(firstInstance.Key, "SequentialOrder", "Black");
      Assert.IsTrue(bCoatingProperty);
      // test properties of plate
      firstInstance =
        lsPlates.First();
      bCoatingProperty =
        IFCUtilities.TestProperties(firstInstance.Key, "SequentialOrder", "None");
      Assert.IsTrue(bCoatingProperty);
      // test properties of bolt
      foreach (KeyValuePair<uint, EbInstanceModel.P21Instance> oftr in lsBolts)
      {
        // Every mechanical fastener must carry the value, not only the first one found.
        bCoatingProperty =
          IFCUtilities.TestProperties(oftr.Key, "SequentialOrder", "Galvanized");
        Assert.IsTrue(bCoatingProperty);
      }
    }
    #endregion
    #endregion

    #region private members
    /// <summary>
    /// Static, so entries written in the creation step are still there when the import step runs,
    /// even if that step runs on another instance of the class. The size of 30 matches the creation
    /// loop.
    /// </summary>
    private static CreationValues[] _creationValues =
      new CreationValues[30];
    #endregion
  }
}
