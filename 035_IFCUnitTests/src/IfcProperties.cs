/*
 * Tests of the IFC export of Advance Steel beams and plates, each written as a step machine: a
 * test takes the current step and returns the next one, so a caller drives the steps in order.
 * Step 0 creates the element, step 1 queues two export commands, and step 2 reads both exported
 * files and checks the properties and material before the step returns to 0. Class setup opens the
 * test model and stores the temp folder that GetIFCFileName uses to build both output paths. The
 * shared EarlyBindingInstanceModel is reset around every test and between the two file reads.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using EbInstanceModel;
using IFC2X3;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AutoCAD.ApplicationServices.Core;
using System.Linq;

namespace IFCUnitTests
{
    [TestClass]
    public class IfcProperties
    {
        /// <summary>
        /// Empty until ClassInit runs; before that, GetIFCFileName returns a bare file name.
        /// </summary>
        private static string _tempPath = "";
        /// <summary>
        /// Output of the ifcexportCV command, picked by GetIFCFileName(true).
        /// </summary>
        private const string _ifFileNameCV = "test_props_cv.ifc";
        /// <summary>
        /// Output of the ifcexport command, picked by GetIFCFileName(false).
        /// </summary>
        private const string _ifFileNameFV = "test_props_fv.ifc";

        [ClassInitialize]
        public static void ClassInit(TestContext tc)
        {
            _tempPath = System.IO.Path.GetTempPath();
            // The model must be open before any step 0 creates elements in it.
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
            // Clears any instances left over so counts in step 2 start from an empty model.
            EarlyBindingInstanceModel.Reset();
        }

        [TestCleanup]
        public void TestCleanup()
        {
            EarlyBindingInstanceModel.Reset();
        }

        #region Test Beam

        [TestMethod]
        public int BeamMaterialAndSection(int nCurrStep)
        {
            // A step other than 0, 1 or 2 does nothing and returns nCurrStep + 1.
            switch (nCurrStep)
            {
                case 0:
                    {
                        // The document is locked before the transaction starts and unlocked only
                        // after the using block has disposed of the transaction.
                        DocumentManager.LockCurrentDocument();
                        using (TransactionManager.StartTransaction())
                        {
                            // The section string holds a family part and a section part; step 2
                            // expects them as the separate values "AISC 14.1 ST" and "ST 12X45".
                            ObjectId beamId = Utilities.CreateBeam(
                                new Point3d(0, 0, 0),
                                new Point3d(500, 0, 0),
                                Vector3d.kZAxis,
                                "AISC 14.1 ST#@§@#ST 12X45",
                                "ASTMA992");
                        }

                        DocumentManager.UnlockCurrentDocument();
                    }
                    break;

                case 1:
                    {
                        // SendStringToExecute only queues the command, so the files are read in a
                        // later step. The trailing space ends the command input.
                        Application.DocumentManager.MdiActiveDocument.SendStringToExecute("ifcexportCV " + GetIFCFileName(true) + " metric ", false, false, true);
                        Application.DocumentManager.MdiActiveDocument.SendStringToExecute("ifcexport " + GetIFCFileName(false) + " metric ", false, false, true);
                    }
                    break;

                case 2:
                    {
                        // Resetting before each Read keeps the first file's instances out of the
                        // second file's data, which the Count == 1 checks rely on.
                        EarlyBindingInstanceModel.Reset();
                        EarlyBindingInstanceModel.Read(GetIFCFileName(true));
                        IDictionary<uint, P21Instance> data = EarlyBindingInstanceModel.GetDataByType("IfcBeam");
                        Assert.IsTrue(data.Count == 1);
                        Assert.IsTrue(data.Values.First() is IfcBuildingElement);
                        IfcBuildingElement ibe = data.Values.First() as IfcBuildingElement;
                        // ifcexportCV must write the section and its family into the
                        // "ProfileProperties" set, and the material "ASTMA992" must appear as
                        // "A992".
                        Assert.IsTrue(IFCUtilities.TestProperties(ibe.EIN, "Section", "ST 12X45", "profile", "ProfileProperties"));
                        Assert.IsTrue(IFCUtilities.TestProperties(ibe.EIN, "SectionFamily", "AISC 14.1 ST", "profile", "ProfileProperties"));
                        Assert.IsTrue(IFCUtilities.TestMaterial(ibe.EIN, "A992"));

                        EarlyBindingInstanceModel.Reset();
                        EarlyBindingInstanceModel.Read(GetIFCFileName(false));
                        data = EarlyBindingInstanceModel.GetDataByType("IfcBeam");
                        Assert.IsTrue(data.Count == 1);
                        Assert.IsTrue(data.Values.First() is IfcBuildingElement);
                        ibe = data.Values.First() as IfcBuildingElement;
                        // The plain ifcexport file must not carry these section properties, while
                        // the material must still be present.
                        Assert.IsFalse(IFCUtilities.TestProperties(ibe.EIN, "Section", "ST 12X45", "", ""));
                        Assert.IsFalse(IFCUtilities.TestProperties(ibe.EIN, "SectionFamily", "AISC 14.1 ST", "", ""));
                        Assert.IsTrue(IFCUtilities.TestMaterial(ibe.EIN, "A992"));

                        // Set to -1 so that the increment below returns 0, which marks the run as
                        // finished.
                        nCurrStep = -1;
                    }
                    break;
            }

            return nCurrStep += 1;
        }
        #endregion

        #region Test Plate

        [TestMethod]
        public int PlateMaterial(int nCurrStep)
        {
            switch (nCurrStep)
            {
                case 0:
                    {
                        DocumentManager.LockCurrentDocument();
                        using (TransactionManager.StartTransaction())
                        {
                            Plate plate = Utilities.CreatePlate(
                                Plane.kXYPlane,
                                new Point3d(0, 0, 0));
                            // The material is set inside the open transaction.
                            plate.Material = "ASTMA992";
                        }

                        DocumentManager.UnlockCurrentDocument();
                    }
                    break;

                case 1:
                    {
                        Application.DocumentManager.MdiActiveDocument.SendStringToExecute("ifcexportCV " + GetIFCFileName(true) + " metric ", false, false, true);
                        Application.DocumentManager.MdiActiveDocument.SendStringToExecute("ifcexport " + GetIFCFileName(false) + " metric ", false, false, true);
                    }
                    break;

                case 2:
                    {
                        EarlyBindingInstanceModel.Reset();
                        EarlyBindingInstanceModel.Read(GetIFCFileName(true));
                        IDictionary<uint, P21Instance> data = EarlyBindingInstanceModel.GetDataByType("IfcPlate");
                        Assert.IsTrue(data.Count == 1);
                        Assert.IsTrue(data.Values.First() is IfcBuildingElement);
                        IfcBuildingElement ibe = data.Values.First() as IfcBuildingElement;
                        // Only the material is checked for plates, and it must read "A992" in both
                        // files.
                        Assert.IsTrue(IFCUtilities.TestMaterial(ibe.EIN, "A992"));

                        EarlyBindingInstanceModel.Reset();
                        EarlyBindingInstanceModel.Read(GetIFCFileName(false));
                        data = EarlyBindingInstanceModel.GetDataByType("IfcPlate");
                        Assert.IsTrue(data.Count == 1);
                        Assert.IsTrue(data.Values.First() is IfcBuildingElement);
                        ibe = data.Values.First() as IfcBuildingElement;
                        Assert.IsTrue(IFCUtilities.TestMaterial(ibe.EIN, "A992"));

                        // As in the beam test, the return value 0 ends the sequence.
                        nCurrStep = -1;
                    }
                    break;
            }

            return nCurrStep += 1;
        }
        #endregion

        #region helper methods

        private string GetIFCFileName(bool bCV)
        {
            // GetTempPath ends with a separator, so plain concatenation works. For a temp folder
            // T\, true gives T\test_props_cv.ifc and false gives T\test_props_fv.ifc.
            return _tempPath + (bCV ? _ifFileNameCV : _ifFileNameFV);
        }
        #endregion
    }
}
