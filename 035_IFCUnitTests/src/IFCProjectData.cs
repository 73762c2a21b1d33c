/*
 * Runs a two-round check that Advance Steel project data survives an IFC export and read-back.
 * Each call of the step method does one step. Steps 0 and 2 build a beam and a plate, write a
 * project name and a building name into project data, save the drawing and run the
 * coordination-view export. Steps 1 and 3 read the IFC file and assert on the beam, plate, site
 * and building counts, and on the site and building names. The name fields carry what was written
 * from the export step to the checking step, and _strPath links the saved drawing to the IFC file
 * that is read.
 */
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AutoCAD.ApplicationServices.Core;
using EbInstanceModel;
using IFC2X3;
using Microsoft.VisualStudio.TestTools.UnitTesting;

using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace IFCUnitTests
{
    [TestClass]
    public class IFCProjectData
    {
        #region Test case data
        /// <summary>
        /// Set before each test in Init. The export command gets this path as its target, and the
        /// import appends ".ifc" to it.
        /// </summary>
        string _strPath = "";
        /// <summary>
        /// These hold the names last written to project data. TestIFCBasicImportFunc compares the
        /// IFC site name with the first and the building name with the second.
        /// </summary>
        string _strProjectName = "MyTestProjectName";
        string _strBuildingName = "MyTestBuildingName";
        #endregion

        #region Test init./cleanup
        [TestInitialize]
        public void Init()
        {
            _strPath = System.IO.Path.GetTempPath();
            // The value of DWGNAME is appended to the temp folder, so the save and the export use
            // a path named after the open drawing.
            _strPath += (string)AcadApp.GetSystemVariable("DWGNAME");

            // Resetting here keeps instances read by an earlier test from being counted again.
            EarlyBindingInstanceModel.Reset();
        }

        [ClassInitialize]
        public static void ClassInit(TestContext tc)
        {
            Utilities.OpenTestModel("model_mm");
        }

        [ClassCleanup]
        public void Cleanup()
        {
            Utilities.Cleanup();
            EarlyBindingInstanceModel.Reset();
            Utilities.CloseCurrentModel();
        }
        #endregion

        #region Test functions
        [TestMethod]
        public int IFC_CV_ExpImpOfProjectData(int nCurrStep)
        {
            // Steps 0 and 2 export once with real names and once with blanks, and steps 1 and 3
            // check each export. Step 3 sets nCurrStep to -3, so the method returns -2 instead of
            // 4. Any value outside 0–3 skips the switch and is only incremented.
            switch (nCurrStep)
            {
                case 0:
                    Utilities.TestCreateBeamAndPlate(300, 200, 1000);
                    InitializeProjectData("MyTestProjectName", "MyTestBuildingName");
                    ExportCurrModel(IFCPlugin.ViewType.kCoordination);
                    break;
                case 1:
                    ImportModel();
                    TestIFCBasicImportFunc();
                    EarlyBindingInstanceModel.Reset();
                    break;
                case 2:
                    Utilities.TestCreateBeamAndPlate(300, 200, 1000);
                    InitializeProjectData("", "");
                    ExportCurrModel(IFCPlugin.ViewType.kCoordination);
                    break;
                case 3:
                    ImportModel();
                    TestIFCBasicImportFunc();
                    EarlyBindingInstanceModel.Reset();
                    nCurrStep = -3;
                    break;
            }
            return ++nCurrStep;
        }
        #endregion

        #region Internal
        private void InitializeProjectData(string strProjectName, string strBuildingName)
        {
            _strProjectName = strProjectName;
            _strBuildingName = strBuildingName;
            
            // Project data is changed while the document is locked and inside a transaction. The
            // unlock comes after the using block has closed.
            DocumentManager.LockCurrentDocument();
            {
                using (var t = TransactionManager.StartTransaction())
                {
                    var sinfo = ProjectDataManager.GetProjectData();
                    sinfo.SetData(ProjectData.eID.NAME, _strProjectName);
                    sinfo.SetData(ProjectData.eID.DESIGNATION, _strBuildingName);
                }
            }
            DocumentManager.UnlockCurrentDocument();
        }

        private void ExportCurrModel(IFCPlugin.ViewType viewType = IFCPlugin.ViewType.kFabrication)
        {
            // The drawing is saved under _strPath before the command runs, and the same path is
            // then handed to the export command with the metric option.
            AcadApp.DocumentManager.MdiActiveDocument.Database.SaveAs(_strPath, Autodesk.AutoCAD.DatabaseServices.DwgVersion.Current);

            string strCmd = "";
            // Any view type other than coordination, including the kFabrication default, maps to
            // plain IFCExport. The trailing space separates the command from its path argument.
            switch (viewType)
            {
                case IFCPlugin.ViewType.kFabrication:
                    strCmd = "IFCExport ";
                    break;
                case IFCPlugin.ViewType.kCoordination:
                    strCmd = "IFCExportCV ";
                    break;
                default:
                    strCmd = "IFCExport ";
                    break;
            }

            strCmd += _strPath + " metric";
            Autodesk.AdvanceSteel.Application.CastorCommand.RunCommand(strCmd);
        }

        private void ImportModel()
        {
            // Utilities.Cleanup runs before the file exported in the previous step is read.
            Utilities.Cleanup();
            EarlyBindingInstanceModel.Read(_strPath + ".ifc");
        }

        private void TestIFCBasicImportFunc()
        {
            EarlyBindingInstanceModel.Read(_strPath + ".ifc");

            var instBeams = EarlyBindingInstanceModel.GetDataByType("IfcBeam");
            var instPlates = EarlyBindingInstanceModel.GetDataByType("IfcPlate");

            // Exactly one of each is expected, matching the single beam and plate built in the
            // export step.
            Assert.IsTrue(instBeams.Count == 1);
            Assert.IsTrue(instPlates.Count == 1);

            var instSites = EarlyBindingInstanceModel.GetDataByType("IfcSite");
            var instBuildings = EarlyBindingInstanceModel.GetDataByType("IfcBuilding");

            Assert.IsTrue(instSites.Count == 1);
            Assert.IsTrue(instBuildings.Count == 1);

            foreach (P21Instance objSite in instSites.Values)
            {
                IfcSite site = (IfcSite)objSite;
                // When a blank name was written, the test only asserts that the exported site name
                // differs from that blank value. When a real name was written, such as
                // "MyTestProjectName", the exported name must match it exactly.
                if (string.IsNullOrWhiteSpace(_strProjectName))
                    Assert.IsTrue((string)site.Name != _strProjectName);
                else
                    Assert.IsTrue((string)site.Name == _strProjectName);
            }

            foreach (P21Instance objBuilding in instBuildings.Values)
            {
                IfcBuilding building = (IfcBuilding)objBuilding;
                if (string.IsNullOrWhiteSpace(_strBuildingName))
                    Assert.IsTrue((string)building.Name != _strBuildingName);
                else
                    Assert.IsTrue((string)building.Name == _strBuildingName);
            }

            // This line is reached only when every assert above passes, because a failing assert
            // throws first.
            Utilities.Cleanup();
        }
        #endregion
    }
}
