/*
 * Checks that bolt, nut and washer properties come through an IFC export of an Advance Steel
 * model. The test runs in steps chosen by nStep: step 0 builds a plate with a bolt pattern and
 * queues a zoom and an IFCExport command on the active document, and step 1 reads the written file
 * back and checks the properties of each mechanical fastener. Both steps share the file path built
 * from the temp folder stored once in ClassInit. Each test resets the shared instance model, opens
 * the "model_mm" test model beforehand and closes it afterwards.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using EbInstanceModel;
using IFC2X3;
using System;
using System.Linq;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DocumentManagement;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Collections.Generic;

namespace IFCUnitTests
{

    [TestClass]
    public class IfcBolt
    {
        private const string _ifFileName = "test_Bolts.ifc";
        private static string _tempPath = "";
        /// <summary>
        /// Plain concatenation works because Path.GetTempPath returns a folder path that ends with
        /// a directory separator.
        /// </summary>
        private string GetIFCFileName(){return _tempPath + _ifFileName;}

        [ClassInitialize]
        public static void ClassInit(TestContext tc) { _tempPath = System.IO.Path.GetTempPath();}

        [ClassCleanup]
        public void ClassCleanup() { EarlyBindingInstanceModel.Reset(); }

        [TestInitialize()]
        public void TestInitialize() { EarlyBindingInstanceModel.Reset(); Utilities.OpenTestModel("model_mm"); }
      
        [TestCleanup()]
        public void TestCleanup() { EarlyBindingInstanceModel.Reset(); Utilities.Cleanup(); Utilities.CloseCurrentModel(); }

        [TestMethod()]
        public int Ifc_Bolt_Nut_Washer_Properties(int nStep)
        {
            switch (nStep)
            {
                case 0:
                    {
                        // The document stays locked for the whole transaction and is unlocked
                        // before any commands are queued.
                        DocumentManager.LockCurrentDocument();
                        using (TransactionManager.StartTransaction())
                        {
                            Point3d pt = new Point3d(0, 0, 0);
                            var plate = Utilities.CreatePlate(
                                new Plane(pt, new Vector3d(0, 0, 1)), 
                                pt);
                            // The bolt pattern below is connected to this 1000 long, 10 thick
                            // plate through the set passed to Connect.
                            plate.SetLength(1000.0, true);
                            plate.Thickness = 10.0;
                            var fils = new HashSet<FilerObject>();
                            fils.Add(plate);

                            var bolt = Utilities.CreateFinitRectScrewBoltPattern(new Point3d(-100, -100, 0), new Point3d(100, 100, 0), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));
                            bolt.Nx = bolt.Ny = 1;
                            // The on-site assembly location is what step 1 expects to read back as
                            // BoltFieldAssembled set to true.
                            bolt.Connect(fils.ToArray(), AtomicElement.eAssemblyLocation.kOnSite);
                            // These settings feed the step 1 checks, such as grade "10.9" and
                            // diameter 16.0 on the bolt and its nut and washers.
                            bolt.Standard = "14399-4";
                            bolt.Material = "10.9";
                            bolt.BoltAssembly = "Mu2S";
                            bolt.ScrewDiameter = 16.0;
                        }
                        DocumentManager.UnlockCurrentDocument();
                        // Both commands are only queued, and the trailing space ends each command
                        // line. The file is not read here; that is left to step 1.
                        AcadApp.DocumentManager.MdiActiveDocument.SendStringToExecute("_zoom e ", false, false, true);
                        AcadApp.DocumentManager.MdiActiveDocument.SendStringToExecute("IFCExport "+ GetIFCFileName() + " metric ", false, false, true);
                    }
                    break;

                case 1:
                    {
                        // The model is reset before reading so that only instances from the
                        // exported file are counted.
                        EarlyBindingInstanceModel.Reset();
                        EarlyBindingInstanceModel.Read(GetIFCFileName());
                        var mechFastener = EarlyBindingInstanceModel.GetDataByType("IfcMechanicalFastener");
                        // Exactly four fasteners are expected, and each must have the ObjectType
                        // "Bolt", "Nut" or "Washer".
                        Assert.AreEqual(4, mechFastener.Count); 

                        foreach (P21Instance inst in mechFastener.Values)
                        {
                            Assert.IsTrue(inst is IfcMechanicalFastener);
                            var mechFast = inst as IfcMechanicalFastener;
                            // The fastener's EIN is what TestProperties uses to look up the
                            // properties of that instance.
                            uint EIN = mechFast.EIN;
                            if(mechFast.ObjectType.Value == "Washer")
                            {
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "WasherStandard", "14399-6", "", ""));
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "WasherSize" , 16.0, "", ""));
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "WasherThickness", 4.0, "", ""));
                            }
                            else if(mechFast.ObjectType.Value == "Nut")
                            {
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "NutStandard", "14399-4", "", ""));
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "NutType", "", "", ""));
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "NutSize", 16.0, "", ""));
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "BoltAssemblySequentialOrder", -2.0, "", ""));
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "HeadSideNut", false, "", ""));
                            }
                            else if(mechFast.ObjectType.Value == "Bolt")
                            {
                                // bolt group custom properties
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "BoltStandard", "DIN EN 14399-4", "", ""));
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "BoltType", "14399-4", "", ""));
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "BoltGrade", "10.9", "", ""));
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "BoltDiameter", 16.0, "", ""));
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "BoltLength", 40.0, "", ""));
                                Assert.IsTrue(IFCUtilities.TestProperties(EIN, "BoltFieldAssembled", true, "", ""));
                            }
                            else
                            {
                                // Any ObjectType other than the three handled above fails the
                                // test.
                                Assert.IsTrue (false);
                            }
                        }
                    }
                    // Set to -1 so that the final increment returns 0 and the caller stops.
                    nStep = -1;
                    break;

            }

            return ++nStep;
        }
    }
}
