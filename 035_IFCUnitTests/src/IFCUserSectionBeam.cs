/*
 * Round-trips a beam through IFC in two calls of a step-driven test method. Step 0 creates a
 * straight beam, saves the drawing and runs the coordination-view export command. Step 1 reads the
 * written .ifc file into the early-binding instance model. It then checks that the only IfcBeam
 * has one representation item: an extruded solid whose profile has one void, with inner and outer
 * boundaries each made of three curve segments, the third trimmed from a circle. Both steps rely
 * on the path that Init builds before each test.
 */
using System.Linq;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DatabaseServices;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Runtime;
using ABCObject = Autodesk.AdvanceSteel.Modelling.ABCObject;
using IFCPlugin;
using IFC2X3;
using EbInstanceModel;
using Autodesk.AutoCAD.DatabaseServices;

namespace IFCUnitTests
{
   [TestClass]
   class IFCUserSectionBeam
   {
      public IFCUserSectionBeam()
      {
      }

      [TestInitialize]
      public void Init()
      {
         // The path is the temp folder followed by the current drawing name. The drawing is saved
         // to it, and the exported file is read back from it with ".ifc" appended.
         _strPath = System.IO.Path.GetTempPath();
         _strPath += (string)(Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("DWGNAME"));
         // Clears instances left from an earlier read so that the type counts below see only this
         // export.
         EbInstanceModel.EarlyBindingInstanceModel.Reset();
      }

      [ClassInitialize()]
      static public void ClassInit(TestContext tc)
      {
         // Opens the test model once, before any test in the class runs.
         Utilities.OpenTestModel("model_mm");
      }

      [ClassCleanup()]
      public void Cleanup()
      {
         // Clears the model, resets the IFC instance model, then closes the drawing.
         Utilities.Cleanup();
         EarlyBindingInstanceModel.Reset();
         Utilities.CloseCurrentModel();
      }

      [TestMethod]
      public int IFC_CV_ExpImp_UserSectionBeam(int nCurrStep)
      {

         // The caller passes the step it is on and gets the next one back: step 0 returns 1, and
         // step 1 sets -1, so it returns 0 and restarts the cycle. Any other value only returns
         // value + 1.
         switch (nCurrStep)
         {
            case (0):
               {
                  // The document is locked while the transaction creates the beam and unlocked
                  // once the transaction block has ended, before the export runs.
                  DocumentManager.LockCurrentDocument();
                  using (var tr = Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction())
                  {
                     var beam = Utilities.CreateUnfoldedStraightBeam();
                  }
                  DocumentManager.UnlockCurrentDocument();

                  // The coordination view selects the IFCExportCV command.
                  ExportCurrModel(ViewType.kCoordination);
                  break;
               }
            case (1):
               {
                  ImportModel();
                  TestIFCImportFunc();
                  EarlyBindingInstanceModel.Reset();
                  nCurrStep = -1;
               }
               break;

         }
         return nCurrStep += 1;
      }

      private void ExportCurrModel(ViewType viewType = ViewType.kFabrication)
      {
         // The drawing is saved to the path first. The export command line is then the command
         // name, the path and "metric", for example "IFCExportCV " + path + " metric".
         Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database.SaveAs(_strPath, DwgVersion.Current);
         var strExportCmd = "";
         switch (viewType)
         {
            case (ViewType.kFabrication):
               {
                  strExportCmd = "IFCExport ";
               }
               break;
            case (ViewType.kCoordination):
               {
                  strExportCmd = "IFCExportCV ";
               }
               break;
            // Any view other than coordination falls back to the plain IFCExport command.
            default:
               {
                 strExportCmd = "IFCExport ";
               }
               break;
         };

         strExportCmd += _strPath + " metric";
         var result = Autodesk.AdvanceSteel.Application.CastorCommand.RunCommand(strExportCmd);
      }

      private void ImportModel()
      {
         // Clears the drawing before the exported file is loaded into the instance model.
         Utilities.Cleanup();
         EarlyBindingInstanceModel.Read(_strPath + ".ifc");
      }

      private void TestIFCImportFunc()
      {
         EarlyBindingInstanceModel.Read(_strPath + ".ifc");
         // Exactly one IfcBeam is expected, since step 0 created one beam.
         var beams = EarlyBindingInstanceModel.GetDataByType("IfcBeam");
         Assert.IsTrue(beams.Count == 1);

         if (beams.Count == 1)
         {
            var ifcbeam = beams.Values.First() as IfcBeam;
            if (ifcbeam != null)
            {
               Assert.IsTrue(ifcbeam.Representation.Representations.Count == 1);

               var rep = ifcbeam.Representation.Representations[0];
               if(rep != null)
               {
                  Assert.IsTrue(rep.Items.Count == 1);

                  // The profile checks below run only when the single item is an extruded area
                  // solid.
                  var pExtrArea = rep.Items[0] as IfcExtrudedAreaSolid;
                  if (pExtrArea != null)
                  {
                     var pIfcArbitraryProf = pExtrArea.SweptArea as IfcArbitraryProfileDefWithVoids;
                     Assert.IsTrue(pIfcArbitraryProf != null);
                     if(pIfcArbitraryProf!= null)
                     {
                        // One inner curve means the profile has exactly one void.
                        Assert.IsTrue(pIfcArbitraryProf.InnerCurves.Count == 1);
                        if (pIfcArbitraryProf.InnerCurves.Count == 1)
                        {
                           var pCompCurve = pIfcArbitraryProf.InnerCurves[0] as IfcCompositeCurve;
                           Assert.IsTrue(pCompCurve != null);
                           if (pCompCurve!= null)
                           {
                              Assert.IsTrue(pCompCurve.Segments.Count == 3);
                              if(pCompCurve.Segments.Count == 3)
                              {
                                 // Index 2 is the third segment, which must be trimmed from a
                                 // circle, so it is an arc.
                                 var pTrimmedCurve = pCompCurve.Segments[2].ParentCurve as IfcTrimmedCurve;
                                 Assert.IsTrue(pTrimmedCurve != null);
                                 if (pTrimmedCurve != null)
                                 {
                                    Assert.IsTrue(pTrimmedCurve.BasisCurve is IfcCircle);
                                 }
                              }
                           }
                        }

                        // The outer boundary gets the same three-segment and circular-arc checks
                        // as the void.
                        var pCompCurveOut = pIfcArbitraryProf.OuterCurve as IfcCompositeCurve;
                        Assert.IsTrue(pCompCurveOut != null);
                        if (pCompCurveOut != null)
                        {
                           Assert.IsTrue(pCompCurveOut.Segments.Count == 3);
                           if (pCompCurveOut.Segments.Count == 3)
                           {
                              var pTrimmedCurve = pCompCurveOut.Segments[2].ParentCurve as IfcTrimmedCurve;
                              Assert.IsTrue(pTrimmedCurve != null);
                              if (pTrimmedCurve != null)
                              {
                                 Assert.IsTrue(pTrimmedCurve.BasisCurve is IfcCircle);
                              }
                           }
                        }
                     }
                  }
               }
            }
         }

         // Clears the model after the checks, before the next step or test.
         Utilities.Cleanup();
      }

      private string _strPath = "";
   }
}
