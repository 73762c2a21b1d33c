/*
 * Runs a step-by-step test that builds welded Advance Steel assemblies, copies, moves or mirrors
 * them, exports the model to IFC and checks the exported placements. Each call to
 * Ifc_AssemblyElementsPos runs one step and returns the next step number. The static fields
 * therefore carry the expected beam axes, normals, plate planes, shortening planes and assembly
 * count from the build step, through the operation steps, to the check step. BuildBeam, BuildPlate
 * and WeldObjects create the model under a document lock and transaction. MatchBeamPos and
 * MatchPlane compare the exported geometry with the expected values. The default step moves on
 * through four operations for each of four assembly types.
 */
using EbInstanceModel;
using IFC2X3;
using IFCPlugin;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Graphics;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Utils;
using Autodesk.AutoCAD.ApplicationServices;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace IFCUnitTests
{
    [TestClass]
    public class IFCAssembly
    {
        /// <summary>
        /// File name of the export. Step 4 writes it and step 5 reads it back, both through
        /// GetIFCFileName.
        /// </summary>
        private const string _ifFileName = @"test_assembly.ifc";
        /// <summary>
        /// Set once in ClassInit to the system temp folder. GetIFCFileName joins it directly with
        /// the file name, so it has to end with a separator.
        /// </summary>
        private static string _tempPath = "";

        /// <summary>
        /// Expected start points of each beam. After a copy, originals sit at even indices and
        /// their copies at the following odd index.
        /// </summary>
        private static Point3d[] _ptsBeamsStart = null;
        private static Point3d[] _ptsBeamsEnd = null;
        private static Vector3d[] _vBeamsNorms = null;
        private static Plane[] _plPlates = null;
        private static Plane[] _plShortenings = null;
        /// <summary>
        /// Selects which assembly step 1 builds, from 0 to 3. The default step advances it after
        /// all operations have run.
        /// </summary>
        private static int _nAsmType = 0;
        /// <summary>
        /// Selects the change made in step 2: 0 none, 1 copy, 2 copy and then move one original in
        /// step 3, 3 mirror.
        /// </summary>
        private static int _nOperation = 0;
        /// <summary>
        /// Toggled by each mirror. Step 5 uses it to flip the placement Z axis before comparing
        /// directions and planes.
        /// </summary>
        private static bool _bMirrored = false;
        /// <summary>
        /// Number of IfcElementAssembly instances the export must contain: 1 after building, 2
        /// after a copy.
        /// </summary>
        private static int _nAssemblies = 0;

        /// <summary>
        /// Object that step 3 translates when the operation is 2. It is set in every assembly case.
        /// </summary>
        private static ObjectId _objToMoveId = null;
        /// <summary>
        /// Packed move description decoded in step 3. Bits 16 and up are zero for a beam and
        /// nonzero for a plate, bits 8-15 give the element index, and bits 0-7 give the cut index.
        /// An index of 0xff means none.
        /// </summary>
        private static int _nMoveCode = 0;

        /// <summary>
        /// Tolerance shared by every direction and plane comparison in MatchBeamPos and MatchPlane.
        /// </summary>
        private static Tol _tol = new Tol(0.01, 0.01);

        /// <summary>
        /// Opens the test model once for all tests. The two drawing defaults are written inside a
        /// locked document and a transaction, the same pattern the build helpers use.
        /// </summary>
        [ClassInitialize]
        public static void ClassInit(TestContext tc)
        {
            _tempPath = System.IO.Path.GetTempPath();

            Utilities.OpenTestModel("model_mm");
            DocumentManager.LockCurrentDocument();
            using (TransactionManager.StartTransaction())
            {
                DatabaseUtils.setDwgDataDefault("C0_SilentMode", 1); //suppress warning messages               
                DatabaseUtils.setDwgDataDefault("C0_EPDMode", 2);
            }
            DocumentManager.UnlockCurrentDocument();
        }

        /// <summary>
        /// Clears the in-memory IFC model, removes objects registered through Utilities.AddIdToDel
        /// and closes the model opened in ClassInit.
        /// </summary>
        [ClassCleanup]
        public void ClassCleanup()
        {
            EarlyBindingInstanceModel.Reset();
            Utilities.Cleanup();
            Utilities.CloseCurrentModel();
        }

        #region Setup & Cleanup
        /// <summary>
        /// Resets the instance model and all static expectations, so no values from an earlier test
        /// reach the build step.
        /// </summary>
        [TestInitialize]
        public void TestInitialize()
        {
            EarlyBindingInstanceModel.Reset();

            _nAsmType = 0;
            _nOperation = 0;
            _ptsBeamsStart = null;
            _ptsBeamsEnd = null;
            _vBeamsNorms = null;
            _plPlates = null;
            _plShortenings = null;
            _bMirrored = false;

            _objToMoveId = null;
            _nMoveCode = 0;
            _nAssemblies = 0;
        }

        [TestCleanup]
        public void TestCleanup()
        {
            EarlyBindingInstanceModel.Reset();
        }
        #endregion

        /// <summary>
        /// Runs one step of the test for the current assembly type and operation, then returns the
        /// next step number. Step 0 does nothing, 1 builds, 2 copies or mirrors, 3 moves and queues
        /// AstM5equalpartsDetect, 4 exports, 5 reads back and asserts, and any other value advances
        /// the combination. SendStringToExecute only queues a command, so its effect is checked in
        /// a later step and not in the call that sends it.
        /// </summary>
        [TestMethod]
        public int Ifc_AssemblyElementsPos(int nCurrStep)
        {
            switch (nCurrStep)
            {
                case 1:
                    switch (_nAsmType)
                    {
                        // One beam along X with one plate welded to it at x = 70. Move code
                        // 0x100ff decodes as a plate, index 0, no cut.
                        case 0:
                            _ptsBeamsStart = new Point3d[] { new Point3d(50, 200, 100) };
                            _ptsBeamsEnd = new Point3d[] { new Point3d(350, 200, 100) };
                            _vBeamsNorms = new Vector3d[] { Vector3d.kZAxis };
                            ObjectId idBeam = BuildBeam(_ptsBeamsStart[0], _ptsBeamsEnd[0], Vector3d.kZAxis, "AISC 14.1 ST#@§@#ST 12X45");

                            Point3d ptPl = new Point3d(70, 200, 100);
                            _plPlates = new Plane[] { new Plane(ptPl, -Vector3d.kXAxis) };
                            ObjectId idPlate = BuildPlate(_plPlates[0]);

                            _objToMoveId = idPlate;
                            // This moves plate 0 with no cut in operation 2.
                            _nMoveCode = 0x100ff;

                            WeldObjects(new ObjectId[] { idBeam, idPlate }, ptPl);                            

                            _plShortenings = null;
                            _bMirrored = false;
                            _nAssemblies = 1;

                            break;

                        // Two beams in the XY plane, welded at the origin. Move code 0x1ff decodes
                        // as a beam, index 1, cut 0xff: only beam 1 moves, which after the copy
                        // sits at expected index 2.
                        case 1:
                            _ptsBeamsStart = new Point3d[] { new Point3d(0, 0, 0), new Point3d(0, 400, 0) };
                            _ptsBeamsEnd = new Point3d[] { new Point3d(400, 0, 0), new Point3d(300, 400, 0) };
                            _vBeamsNorms = new Vector3d[] { Vector3d.kZAxis, Vector3d.kZAxis };
                            ObjectId id0 = BuildBeam(_ptsBeamsStart[0], _ptsBeamsEnd[0], Vector3d.kZAxis, "AISC 14.1 ST#@§@#ST 12X45");
                            ObjectId id1 = BuildBeam(_ptsBeamsStart[1], _ptsBeamsEnd[1], Vector3d.kZAxis, "AISC 14.1 ST#@§@#ST 12X45");

                            _objToMoveId = id1;
                            _nMoveCode = 0x1ff;

                            WeldObjects(new ObjectId[] { id0, id1 }, new Point3d());
                            
                            _plPlates = null;
                            _plShortenings = null;
                            _bMirrored = false;
                            _nAssemblies = 1;

                            break;

                        // A vertical channel with normal X and a round tube along X, plus a plate
                        // on a tilted plane, all welded into one assembly. Move code 0xff means
                        // beam 0 and no cut.
                        case 2:
                            _ptsBeamsStart = new Point3d[] { new Point3d(50, 200, 100), new Point3d(350, 200, 100) };
                            _ptsBeamsEnd = new Point3d[] { new Point3d(50, 200, 600), new Point3d(550, 200, 100) };
                            _vBeamsNorms = new Vector3d[] { Vector3d.kXAxis, Vector3d.kZAxis };
                            ObjectId idChannel = BuildBeam(_ptsBeamsStart[0], _ptsBeamsEnd[0], Vector3d.kXAxis, "AISC 14.1 C Channel#@§@#ChannelsC10X15.3");
                            ObjectId idRound = BuildBeam(_ptsBeamsStart[1], _ptsBeamsEnd[1], Vector3d.kZAxis, "AISC 14.1 HSS Round#@§@#HSSRound 4x0.250");

                            _objToMoveId = idChannel;
                            _nMoveCode = 0xff;

                            Point3d ptPlate = new Point3d(200, 200, 50);
                            _plPlates = new Plane[] { new Plane(ptPlate, new Vector3d(1, 1, 1)) };
                            ObjectId idPlate2 = BuildPlate(_plPlates[0]);
                            WeldObjects(new ObjectId[] { idChannel, idRound, idPlate2 }, new Point3d());

                            _plShortenings = null;
                            _bMirrored = false;
                            _nAssemblies = 1;

                            break;

                        // Same parts as case 2, but each beam also gets a shortening plane at its
                        // first end. The expected shortening list then holds two planes that must
                        // match the exported cut planes in step 5.
                        case 3:
                            _ptsBeamsStart = new Point3d[] { new Point3d(50, 200, 100), new Point3d(350, 200, 100) };
                            _ptsBeamsEnd = new Point3d[] { new Point3d(50, 200, 600), new Point3d(550, 200, 100) };
                            _vBeamsNorms = new Vector3d[] { Vector3d.kXAxis, Vector3d.kZAxis };
                            ObjectId idChan = BuildBeam(_ptsBeamsStart[0], _ptsBeamsEnd[0], Vector3d.kXAxis, "AISC 14.1 C Channel#@§@#ChannelsC10X15.3");
                            ObjectId idR = BuildBeam(_ptsBeamsStart[1], _ptsBeamsEnd[1], Vector3d.kZAxis, "AISC 14.1 HSS Round#@§@#HSSRound 4x0.250");

                            Plane pl1 = new Plane(new Point3d(50, 200, 150), new Vector3d(-1, -1, -2));
                            IFCUtilities.AddShortening(idChan, Beam.eEnd.kEnd1, pl1);
                            Plane pl2 = new Plane(new Point3d(400, 200, 150), new Vector3d(0, -1, 2));
                            IFCUtilities.AddShortening(idR, Beam.eEnd.kEnd1, pl2);
                            _plShortenings = new Plane[] { pl1, pl2 };

                            Point3d ptPlt = new Point3d(200, 200, 50);
                            _plPlates = new Plane[] { new Plane(ptPlt, new Vector3d(1, 1, 1)) };
                            ObjectId plId = BuildPlate(_plPlates[0]);

                            WeldObjects(new ObjectId[] { idChan, idR, plId }, new Point3d());

                            _objToMoveId = idR;
                            // 0x101 decodes as beam 1 with cut 1. Step 3 then moves the expected
                            // ends of beam 1 and the shortening plane at index 2 * 1 = 2.
                            _nMoveCode = 0x101;

                            _bMirrored = false;
                            _nAssemblies = 1;

                            break;

                        // Any assembly type above 3 fails the test. The default step stops before
                        // reaching one.
                        default:
                            Assert.IsTrue(false);
                            break;
                    }
                    break;

                case 2:
                    switch (_nOperation)
                    {
                        case 0:
                            break;

                        // Copy: the command copies every object by the displacement 0,0 to
                        // 300,300, which is the same as vd. The expected arrays are doubled so
                        // each original at index 2i is followed by its copy at 2i + 1, shifted by
                        // vd.
                        case 1:
                        case 2:
                            Vector3d vd = new Vector3d(300, 300, 0);
                            Matrix3d mx = Matrix3d.GetTranslation(vd);
                            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall cp 0,0 300,300  ", false, false, true);
                            _nAssemblies = 2;

                            // Example: one beam from (50,200,100) to (350,200,100) becomes two
                            // entries, the second running from (350,500,100) to (650,500,100).
                            int nLen = _ptsBeamsStart.Length;
                            Point3d[] ptsBms = new Point3d[2 * nLen];
                            Point3d[] ptsBme = new Point3d[2 * nLen];
                            Vector3d[] vNorm = new Vector3d[2 * nLen];
                            for (int i = 0; i < nLen; i++)
                            {
                                ptsBms[2 * i] = _ptsBeamsStart[i];
                                ptsBms[2 * i + 1] = _ptsBeamsStart[i] + vd;
                                ptsBme[2 * i] = _ptsBeamsEnd[i];
                                ptsBme[2 * i + 1] = _ptsBeamsEnd[i] + vd;
                                vNorm[2 * i] = _vBeamsNorms[i];
                                vNorm[2 * i + 1] = _vBeamsNorms[i];
                            }
                            _ptsBeamsStart = ptsBms;
                            _ptsBeamsEnd = ptsBme;
                            _vBeamsNorms = vNorm;

                            // Shortening and plate planes are copied into new Plane objects before
                            // being transformed, so the entries at even indices keep the original
                            // positions.
                            if (_plShortenings != null)
                            {
                                int nLenL = _plShortenings.Length;
                                Plane[] plsL = new Plane[nLenL * 2];
                                for (int i = 0; i < nLenL; i++)
                                {
                                    plsL[2 * i] = _plShortenings[i];
                                    plsL[2 * i + 1] = new Plane(_plShortenings[i]);
                                    plsL[2 * i + 1].TransformBy(mx);
                                }
                                _plShortenings = plsL;
                            }

                            if (_plPlates != null)
                            {
                                int nLenPl = _plPlates.Length;
                                Plane[] plsPl = new Plane[nLenPl * 2];
                                for (int i = 0; i < nLenPl; i++)
                                {
                                    plsPl[2 * i] = _plPlates[i];
                                    plsPl[2 * i + 1] = new Plane(_plPlates[i]);
                                    plsPl[2 * i + 1].TransformBy(mx);
                                }
                                _plPlates = plsPl;
                            }
                            break;

                        // Mirror: the command mirrors every object about the line from 0,0 to
                        // 200,100, removing the source objects. The plane through the origin with
                        // normal (-1,2,0) contains that line and the Z axis, since -1*200 + 2*100
                        // = 0, so mirrMx is the matching transform applied to the expected
                        // geometry.
                        case 3:
                            Matrix3d mirrMx = Matrix3d.GetMirroring(new Plane(new Point3d(), new Vector3d(-1, 2, 0)));
                            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_ai_selall _mirror 0,0 200,100 y ", false, false, true);
                            _bMirrored = !_bMirrored;
                            foreach (var pt in _ptsBeamsStart)
                                pt.TransformBy(mirrMx);
                            foreach (var pt in _ptsBeamsEnd)
                                pt.TransformBy(mirrMx);
                            foreach (var v in _vBeamsNorms)
                                v.TransformBy(mirrMx);
                            if (_plShortenings != null)
                                foreach (var pl in _plShortenings)
                                    pl.TransformBy(mirrMx);
                            if (_plPlates != null)
                                foreach (var pl in _plPlates)
                                    pl.TransformBy(mirrMx);
                            break;

                        default:
                            Assert.IsTrue(false);
                            break;
                    }
                    break;

                // Only operation 2 moves an object, by 200 along X. It moves the original (index 2
                // * nIdx), never its copy, and updates the expected values to match.
                case 3:
                    if (_nOperation == 2)
                    {
                        Vector3d vt = new Vector3d(200, 0, 0);
                        if (_objToMoveId != null)
                        {                            
                                DocumentManager.LockCurrentDocument();
                                using (TransactionManager.StartTransaction())
                                {
                                    ConstructionElement objToMove = (ConstructionElement)DatabaseManager.Open(_objToMoveId);
                                    objToMove.TransformBy(Matrix3d.GetTranslation(vt));
                                }
                                DocumentManager.UnlockCurrentDocument();
                        }

                        // Example for 0x100ff: 0x100ff >> 16 = 1, so it is a plate; (0x100ff >> 8)
                        // & 0xff = 0 gives index 0; 0x100ff & 0xff = 0xff means no cut.
                        bool bBeam = _nMoveCode >> 16 == 0;
                        int nIdx = (_nMoveCode >> 8) & 0xff;
                        int nCut = _nMoveCode & 0xff;

                        if (bBeam)
                        {
                            if (nIdx < 0xff)
                            {
                                _ptsBeamsStart[2 * nIdx] += vt;
                                _ptsBeamsEnd[2 * nIdx] += vt;
                            }
                        }
                        else
                        {
                            if (nIdx < 0xff)
                            {
                                Matrix3d mx = Matrix3d.GetTranslation(vt);
                                _plPlates[2 * nIdx].TransformBy(mx);
                            }
                        }

                        // A cut index below 0xff moves the shortening plane that belongs to the
                        // moved element, found by its element index nIdx.
                        if (nCut < 0xff)
                        {
                            Matrix3d mx = Matrix3d.GetTranslation(vt);
                            _plShortenings[2 * nIdx].TransformBy(mx);
                        }
                    }

                    // Queued in every operation after any move, so the model is processed by this
                    // command before the export in step 4.
                    Application.DocumentManager.MdiActiveDocument.SendStringToExecute("AstM5equalpartsDetect ", false, false, true);
                    break;

                // Exports to the temp file in metric units. After a copy or move, every model
                // object is registered for deletion so that cleanup also removes the copies, which
                // were not created through the build helpers.
                case 4:
                    Application.DocumentManager.MdiActiveDocument.SendStringToExecute("ifcexport " + GetIFCFileName() + " metric ", false, false, true);
                    if (_nOperation == 1 || _nOperation == 2)
                    {
                        ClassTypeFilter filt = new ClassTypeFilter();
                        filt.AppendAcceptedBaseClass(FilerObject.eObjectType.kUnknownRX);
                        DatabaseManager.GetModelObjectIds(out ObjectId[] ids, filt);
                        foreach (ObjectId id in ids)
                            Utilities.AddIdToDel(id);
                    }
                    break;

                case 5:
                    //read model (early binding memory)
                    EarlyBindingInstanceModel.Reset();
                    EarlyBindingInstanceModel.Read(GetIFCFileName());

                    // Beams may be exported as IfcBeam, IfcColumn or IfcMember. The first of these
                    // types with any instances is used.
                    IDictionary<uint, P21Instance> dictBms = EarlyBindingInstanceModel.GetDataByType("IfcBeam");
                    if (dictBms.Count == 0)
                        dictBms = EarlyBindingInstanceModel.GetDataByType("IfcColumn");
                    if (dictBms.Count == 0)
                        dictBms = EarlyBindingInstanceModel.GetDataByType("IfcMember");
                    IDictionary<uint, P21Instance> dictPls = EarlyBindingInstanceModel.GetDataByType("IfcPlate");
                    IDictionary<uint, P21Instance> dictAccs = EarlyBindingInstanceModel.GetDataByType("IfcDiscreteAccessory");
                    // Elements exported as IfcDiscreteAccessory are sorted by their name. The
                    // roles "Plate" and "Column" set in BuildPlate and BuildBeam decide whether
                    // they count as plates or beams.
                    foreach (IfcElement acc in dictAccs.Values)
                    {
                        if ((string)acc.Name == "Plate")
                            dictPls.Add(acc.EIN, acc);
                        else if ((string)acc.Name == "Column")
                            dictBms.Add(acc.EIN, acc);
                    }

                    // Counts must match the expected arrays exactly. With no plates expected, none
                    // may be exported.
                    Assert.IsTrue(_ptsBeamsStart.Length == dictBms.Count);
                    if (_plPlates != null)
                        Assert.IsTrue(_plPlates.Length == dictPls.Count);
                    else
                        Assert.IsTrue(dictPls.Count == 0);

                    IDictionary<uint, P21Instance> dictAsms = EarlyBindingInstanceModel.GetDataByType("IfcElementAssembly");
                    Assert.IsTrue(_nAssemblies == dictAsms.Count);

                    int nCuts = 0;
                    foreach (IfcElement bm in dictBms.Values)
                    {
                        Matrix3d mxBm = IFCUtilities.GetMatrix3d(bm.ObjectPlacement);
                        Matrix3d mxAsm = null;
                        // Finds the IfcRelAggregates that lists this beam among its related
                        // objects. Its relating assembly placement is then combined with the
                        // beam's own placement.
                        foreach (P21Instance a in EarlyBindingInstanceModel.GetDataByType("IfcRelAggregates").Values)
                        {
                            IfcRelAggregates aggr = (IfcRelAggregates)a;
                            if (aggr.RelatedObjects.Select(u => u.EIN).Contains(bm.EIN))
                            {
                                mxAsm = IFCUtilities.GetMatrix3d(((P21Instance)aggr.RelatingObject as IfcElementAssembly).ObjectPlacement);
                                break;
                            }
                        }

                        Assert.IsNotNull(mxAsm);
                        // Assembly placement times element placement gives the beam's coordinate
                        // system in model space.
                        Matrix3d mlt = mxAsm * mxBm;
                        mlt.GetCoordSystem(out Point3d ptOrg, out Vector3d vX, out Vector3d vY, out Vector3d vNorm);

                        // The exported placement Z axis runs opposite to the beam axis, or along
                        // it after a mirror. The placement Y axis must match the beam normal. Only
                        // directions are compared, not positions.
                        Assert.IsTrue(MatchBeamPos(_bMirrored ? vNorm : -vNorm, vY));

                        // Each cut plane is moved into model space and must equal some expected
                        // shortening. The total count across all beams must equal the number of
                        // shortenings.
                        Plane[] cuts = IFCUtilities.GetCutPlanes(bm);
                        if (cuts != null)
                        {
                            foreach (Plane plc in cuts)
                            {
                                nCuts++;
                                plc.TransformBy(mlt);
                                Assert.IsTrue(MatchPlane(plc, _plShortenings));
                            }
                        }
                    }
                    if (_plShortenings == null)
                        Assert.AreEqual(0, nCuts);
                    else
                        Assert.AreEqual(_plShortenings.Length, nCuts);

                    // Plates go through the same assembly lookup. The resulting plane is built
                    // from the placement origin and Z axis, flipped after a mirror, and must match
                    // one of the expected plate planes.
                    foreach (IfcElement plate in dictPls.Values)
                    {
                        Matrix3d mxIfcPl = IFCUtilities.GetMatrix3d(plate.ObjectPlacement);
                        Matrix3d mxAsm = null;
                        foreach (var a in EarlyBindingInstanceModel.GetDataByType("IfcRelAggregates").Values)
                        {
                            IfcRelAggregates aggr = (IfcRelAggregates)a;
                            if (aggr.RelatedObjects.Select(u => u.EIN).Contains(plate.EIN))
                            {
                                mxAsm = IFCUtilities.GetMatrix3d(((P21Instance)aggr.RelatingObject as IfcElementAssembly).ObjectPlacement);
                                break;
                            }
                        }

                        Assert.IsNotNull(mxAsm);
                        Matrix3d mxPl = mxAsm * mxIfcPl;
                        mxPl.GetCoordSystem(out Point3d ptPl, out Vector3d vX, out Vector3d vY, out Vector3d vNorm);
                        Plane plPl = new Plane(ptPl, _bMirrored ? -vNorm : vNorm);

                        Assert.IsTrue(MatchPlane(plPl, _plPlates));
                    }

                    break;

                case 0:
                    break;

                // Advances to the next operation and, after operation 3, to the next assembly
                // type. Returns 0 once all 16 combinations have run. Otherwise it cleans the model
                // and returns 1 so the next call builds again.
                default:
                    //clean model
                    bool bNext = false;
                    _nOperation++;
                    if (_nOperation > 3)
                    {
                        _nOperation = 0;
                        _nAsmType++;
                        if (_nAsmType > 3)
                            bNext = true;
                    }
                    if (bNext)
                        nCurrStep = -1;
                    else
                    {
                        nCurrStep = 0;
                        Utilities.Cleanup();
                    }
                    break;
            }

            // Steps 0 to 5 return their own number plus one.
            return ++nCurrStep;
        }

        /// <summary>
        /// Full path of the IFC file shared by the export and read steps.
        /// </summary>
        private string GetIFCFileName()
        {
            return _tempPath + _ifFileName;
        }

        /// <summary>
        /// Creates a beam with the given axis, normal, profile and ASTMA992 material. Its role is
        /// set to "Column" so that step 5 can also pick it out when it is exported as a discrete
        /// accessory.
        /// </summary>
        private ObjectId BuildBeam(Point3d ptStart, Point3d ptEnd, Vector3d vNormal, string strProfile)
        {
            DocumentManager.LockCurrentDocument();
            ObjectId id;
            using (TransactionManager.StartTransaction())
            {
                id = Utilities.CreateBeam(ptStart, ptEnd, vNormal, strProfile, "ASTMA992");
                Beam beam = (Beam)DatabaseManager.Open(id);
                //add role to ease beam identification
                beam.Role = "Column";
            }
            DocumentManager.UnlockCurrentDocument();
            return id;
        }

        /// <summary>
        /// Creates a plate on the given plane, placed at the plane's origin, with role "Plate" for
        /// step 5.
        /// </summary>
        private ObjectId BuildPlate(Plane pl)
        {
            DocumentManager.LockCurrentDocument();
            ObjectId id;
            using (TransactionManager.StartTransaction())
            {
                Plate plate = Utilities.CreatePlate(pl, pl.Origin);
                plate.Role = "Plate";
                id = plate.GetObjectId();
            }
            DocumentManager.UnlockCurrentDocument();
            return id;
        }

        /// <summary>
        /// Creates a weld point at the given position and connects all given objects to it in the
        /// shop, which puts them into one assembly. The weld point is registered for deletion at
        /// cleanup.
        /// </summary>
        private void WeldObjects(ObjectId[] ids, Point3d ptWeldPos)
        {
            DocumentManager.LockCurrentDocument();
            using (TransactionManager.StartTransaction())
            {
                //params for weld point: location, direction, normal
                WeldPoint wpoint = new WeldPoint(ptWeldPos, Vector3d.kXAxis, Vector3d.kYAxis);
                wpoint.WriteToDb();   
                int nLen = ids.Length;
                // The opened objects are collected in a set before being passed to Connect as an
                // array.
                HashSet<FilerObject> fobs = new HashSet<FilerObject>();
                for (int i = 0; i < nLen; i++)
                {
                    fobs.Add(DatabaseManager.Open(ids[i]));
                }
                
                //Connect parts
                wpoint.Connect(fobs.ToArray(), AtomicElement.eAssemblyLocation.kInShop);
                Utilities.AddIdToDel(wpoint.GetObjectId());
            }
            DocumentManager.UnlockCurrentDocument();
        }

        /// <summary>
        /// Returns true when any expected beam has its end-minus-start direction along vX and its
        /// normal along vNorm, within _tol. It returns false when no expected beams are set.
        /// </summary>
        private static bool MatchBeamPos(Vector3d vX, Vector3d vNorm)
        {
            int nLen = 0;
            if (_ptsBeamsStart != null && _ptsBeamsEnd != null)
                nLen = _ptsBeamsStart.Length;

            bool bSame = false;
            for (int i = 0; i < nLen; i++)
            {
                // IsCodirectionalTo requires the same direction, not just a parallel line. A beam
                // reported with its axis reversed therefore does not match.
                if ((_ptsBeamsEnd[i] - _ptsBeamsStart[i]).IsCodirectionalTo(vX, _tol) && _vBeamsNorms[i].IsCodirectionalTo(vNorm, _tol))
                {
                    bSame = true;
                    break;
                }
            }

            return bSame;
        }

        /// <summary>
        /// Returns true when pl equals any of the expected planes within _tol. A null or empty
        /// array gives false.
        /// </summary>
        private static bool MatchPlane(Plane pl, Plane[] expected)
        {
            int nLen = 0;
            if (expected != null)
                nLen = expected.Length;

            bool bSame = false;
            for (int i = 0; i < nLen; i++)
            {
                if (expected[i].IsEqualTo(pl, _tol))
                {
                    bSame = true;
                    break;
                }
            }

            return bSame;
        }

    }
}
