/*
 * Test helpers that build Advance Steel model objects (steel and concrete beams, plates, slabs,
 * walls, footings, weld, bolt and anchor patterns), write each one to the drawing database and
 * push its ObjectId onto one static stack. Cleanup later drains that stack, deleting every
 * recorded object inside a single transaction under a document lock. Some creators lock the
 * current document and open their own transaction, while others expect the caller to already hold
 * both. OpenTestModel and CloseCurrentModel switch the active drawing to a file in a TestModels
 * folder next to the current drawing and close it again without saving.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.DocumentManagement;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Collections.Generic;
using System;

namespace IFCUnitTests
{
    /// <summary>
    /// Every member is static, so the pending-deletion stack is shared by all tests in the process
    /// until Cleanup empties it.
    /// </summary>
    internal class Utilities
    {
        #region Public methods

        /// <summary>
        /// Queues an id that was created outside these helpers. Stack.Contains scans the whole
        /// stack, so an id that is already queued is not pushed a second time. The creators below
        /// push directly and skip this check.
        /// </summary>
        public static void AddIdToDel(ObjectId id)
        {
            if (!_idsToDel.Contains(id))
            {
                _idsToDel.Push(id);
            }
        }

        /// <summary>
        /// Deletes everything queued so far. The lock is taken before the transaction starts and
        /// released only after the transaction is disposed. Because the store is a stack, the
        /// newest object goes first: a beam and then a plate are deleted as plate, then beam.
        /// </summary>
        public static void Cleanup()
        {
            DocumentManager.LockCurrentDocument();

            using (TransactionManager.StartTransaction())
            {
                while (_idsToDel.Count > 0)
                {
                    // Pop has already removed the id, so an id that Open cannot resolve to an
                    // object is simply dropped rather than retried.
                    FilerObject fo = DatabaseManager.Open(_idsToDel.Pop());

                    if (null != fo)
                    {
                        fo.DelFromDb();
                    }
                }
            }

            DocumentManager.UnlockCurrentDocument();
        }

        /// <summary>
        /// Builds a straight beam with a fixed section name and a global Z reference vector, and
        /// sets no material. It takes no lock or transaction itself, so the caller must already
        /// hold both.
        /// </summary>
        public static ObjectId CreateBeam(Point3d pt1, Point3d pt2)
        {
            Beam beam = null;

            beam = new StraightBeam("HEA  DIN18800-1#@§@#HEA100",
                pt1, pt2, new Vector3d(0, 0, 1.0));

            beam.WriteToDb();
            ObjectId id = beam.GetObjectId();
            _idsToDel.Push(id);

            return id;
        }

        /// <summary>
        /// Material is assigned before WriteToDb, so the beam is stored with it. The default
        /// material is "ASTMA992".
        /// </summary>
        public static ObjectId CreateBeam(Point3d pt1, Point3d pt2, Vector3d vRef, string strProfile, string strMaterial = "ASTMA992")
        {
            Beam beam = null;

            beam = new StraightBeam(strProfile, pt1, pt2, vRef);

            beam.Material = strMaterial;
            beam.WriteToDb();
            ObjectId id = beam.GetObjectId();
            _idsToDel.Push(id);

            return id;
        }

        /// <summary>
        /// The method takes the arc point third, but BentBeam receives it between pt1 and pt2,
        /// after the reference vector.
        /// </summary>
        public static ObjectId CreateCurvedBeam(Point3d pt1, Point3d pt2, Point3d ptOnArc, Vector3d vRef, double dProfileRotationDegrees, string strProfile)
        {
            Beam beam = null;

            beam = new BentBeam(strProfile, vRef, pt1, ptOnArc, pt2);

            beam.Material = "ASTMA992";
            beam.WriteToDb();
            ObjectId id = beam.GetObjectId();
            _idsToDel.Push(id);

            // The profile rotation is applied to the beam after it has been written to the
            // database.
            beam.SetXRotation(dProfileRotationDegrees);

            return id;
        }

        /// <summary>
        /// Offsets and rotation are both set before SysCSStart is read, so matCS is taken after
        /// both changes.
        /// </summary>
        public static ObjectId CreateCurvedBeam(Point3d pt1, Point3d pt2, Point3d ptOnArc, Vector3d vRef, double dProfileRotationDegrees, Vector2d v2dOffsets, string strProfile, out Matrix3d matCS)
        {
            Beam beam = null;

            beam = new BentBeam(strProfile, vRef, pt1, ptOnArc, pt2);

            beam.Material = "ASTMA992";
            beam.WriteToDb();
            ObjectId id = beam.GetObjectId();
            _idsToDel.Push(id);

            beam.Offsets = v2dOffsets;
            beam.SetXRotation(dProfileRotationDegrees);
            matCS = beam.SysCSStart;

            return id;
        }

        /// <summary>
        /// The numbering and main-part properties are set after WriteToDb. The out parameter hands
        /// the live Beam back so a test can read those values again.
        /// </summary>
        public static ObjectId CreateBeamWitProps(Point3d pt1, Point3d pt2, Vector3d vRef, string strProfile, out Beam beam)
        {
            beam = new StraightBeam(strProfile, pt1, pt2, vRef);
            beam.Material = "ASTMA992";

            beam.WriteToDb();
            beam.PreliminaryPartNumber = "TestPrelimNo";
            beam.SinglePartNumber = "TestSinglePartNo";
            beam.SinglePartPrefix = "TestPrefix";
            beam.IsMainPart = true;

            ObjectId id = beam.GetObjectId();
            _idsToDel.Push(id);

            return id;
        }

        /// <summary>
        /// Unlike the curved variants, rotation and cross-section mirroring are applied before the
        /// beam is written.
        /// </summary>
        public static ObjectId CreateBeam(Point3d pt1, Point3d pt2, double dXRot, bool bMirror, Vector3d vRef, string strProfile)
        {
            Beam beam = null;

            beam = new StraightBeam(strProfile, pt1, pt2, vRef);
            beam.SetXRotation(dXRot);
            beam.SetCrossSectionMirrored(bMirror);
            beam.Material = "ASTMA992";

            beam.WriteToDb();
            ObjectId id = beam.GetObjectId();
            _idsToDel.Push(id);

            return id;
        }

        /// <summary>
        /// Builds a compound beam from two U100 channel sections at X -50 and X +50. Only the first
        /// section has Mirror set to 1. CreateComponents runs before Joint is read.
        /// </summary>
        public static ObjectId CreateCompoundBeam(Point3d pt1, Point3d pt2, Vector3d vRef)
        {
            CompoundStraightBeam beam = new CompoundStraightBeam(pt1, pt2, vRef);
            beam.CreateComponents();

            Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject jnt = beam.Joint;
            // Save returns a filer holding the joint's current values. The items written next
            // replace those values, and Load followed by Update applies them to the joint before
            // the beam is written.
            Autodesk.AdvanceSteel.ConstructionTypes.IFiler filer = jnt.Save();
            filer.WriteItem("Compound2U", "ClassName");
            filer.WriteItem("Default", "TypeName");
            filer.WriteItem(2, "NumberOfSections");
            filer.WriteItem("Channels DIN18800-1#@§@#U100", "FullSectionName1");
            filer.WriteItem(-50.0, "PositionX1");
            filer.WriteItem(0.0, "PositionY1");
            filer.WriteItem(0.0, "RotationAngle1");
            filer.WriteItem(4, "OffsetIndex1");
            filer.WriteItem(1, "Mirror1");
            filer.WriteItem("Channels DIN18800-1#@§@#U100", "FullSectionName2");
            filer.WriteItem(50.0, "PositionX2");
            filer.WriteItem(0.0, "PositionY2");
            filer.WriteItem(0.0, "RotationAngle2");
            filer.WriteItem(4, "OffsetIndex2");
            filer.WriteItem(0, "Mirror2");
            jnt.Load(filer);
            jnt.Update();

            beam.Material = "ASTMA992";
            beam.WriteToDb();
            ObjectId id = beam.GetObjectId();
            _idsToDel.Push(id);

            return id;
        }

        /// <summary>
        /// CreateComponents runs before the material is set and the beam is written, following the
        /// same order as the compound beam.
        /// </summary>
        public static ObjectId CreateTaperedBeam(Point3d pt1, Point3d pt2, Vector3d vRef, double dStartHeight, double dEndHeight, double dWebThickness)
        {
            BeamTapered beam = new BeamTapered(pt1, pt2, vRef, dStartHeight, dEndHeight, dWebThickness);
            beam.CreateComponents();

            beam.Material = "ASTMA992";
            beam.WriteToDb();
            ObjectId id = beam.GetObjectId();
            _idsToDel.Push(id);

            return id;
        }

        /// <summary>
        /// Builds an unfolded straight beam. Its cross-section polyline runs from (0,100,0) through
        /// the origin to (100,0,0).
        /// </summary>
        public static ObjectId CreateUnfoldedStraightBeam()
        {
            Point3d arcStartPt = new Point3d(0.0, 100, 0);
            Point3d arcEndPt = new Point3d(0.0, 0.0, 0.0);
            Point3d flangeStartPt = new Point3d(100, 0.0, 0.0);
            // This is the midpoint of arcStartPt and flangeStartPt, (50,50,0). Its distance to
            // flangeStartPt is about 70.71, which is passed as the first VertexInfo argument
            // together with this point and the Z axis.
            Point3d flangeVertex = flangeStartPt + ((arcStartPt - flangeStartPt) * 0.5);
            Polyline3d smplLine = new Polyline3d(new Point3d[] { arcStartPt, arcEndPt, flangeStartPt }, new VertexInfo[] { new VertexInfo(), new VertexInfo(), new VertexInfo(flangeVertex.DistanceTo(flangeStartPt), flangeVertex, Vector3d.kZAxis) }, true, true);
            UnfoldedStraightBeam beam = null;
            Point3d start = new Point3d(1000, 0, 0);
            Point3d end = new Point3d(0, 0, 0);
            double dBendRadius = 10;
            // With start (1000,0,0) and end at the origin, the direction is (-1,0,0).
            Vector3d vecDirection = (end - start).Normalize();
            Vector3d vecRef = Vector3d.kXAxis;
            Vector3d vecUp = Vector3d.kYAxis;
            Vector3d vecNorm = Vector3d.kZAxis;
            bool bSwapStartEnd = false;
            // The branches test the direction against Z, then X, then Y. For the values above, Z
            // is not parallel, X is parallel with a dot product of -1, so no swap happens and
            // vecNorm stays on Z.
            if (vecNorm.IsParallelTo(vecDirection))
            {
                if (vecNorm.DotProduct(vecDirection) > 0)
                    bSwapStartEnd = true;
                // When the direction lies along Z, vecNorm is Z and therefore parallel to the
                // direction, so it is replaced with Y.
                vecNorm = vecUp;
            }
            else if (vecRef.IsParallelTo(vecDirection))
            {
                if (vecRef.DotProduct(vecDirection) > 0)
                    bSwapStartEnd = true;
            }
            else if (vecUp.IsParallelTo(vecDirection))
            {
                // profile normal
                if (vecUp.DotProduct(vecDirection) > 0)
                    bSwapStartEnd = true;
                vecNorm = vecRef;
            }
            // Swapping only when the dot product is positive makes the final start-to-end
            // direction run toward the negative side of whichever axis matched.
            if (bSwapStartEnd)
            {
                // swap start & end points
                Point3d pt = start;
                start = end;
                end = pt;
            }
            beam = new UnfoldedStraightBeam(smplLine, start, end, vecNorm, dBendRadius);
            beam.Material = "ASTMA992";
            beam.WriteToDb();
            ObjectId id = beam.GetObjectId();
            _idsToDel.Push(id);
            return id;
        }

        /// <summary>
        /// Writes a plate that the caller has already built, without locking. Its id is queued for
        /// Cleanup.
        /// </summary>
        public static void CreatePlate(Plate plateToAdd)
        {
            plateToAdd.WriteToDb();
            _idsToDel.Push(plateToAdd.GetObjectId());
        }

        /// <summary>
        /// Builds a plate from only a plane and an origin. The created Plate is returned rather
        /// than its id.
        /// </summary>
        public static Plate CreatePlate(Plane plnPlane, Point3d ptOrig)
        {
            Plate newPlate = new Plate(plnPlane, ptOrig);
            newPlate.WriteToDb();
            _idsToDel.Push(newPlate.GetObjectId());

            return newPlate;
        }

        /// <summary>
        /// Locks the document and opens its own transaction. It creates a 2000 by 1000 plate on an
        /// XY-parallel plane through (471.49,1237.16,0), with (0,6000,0) as the second constructor
        /// argument. The id is captured inside the transaction and returned after the unlock.
        /// </summary>
        public static ObjectId CreatePlate()
        {
            DocumentManager.LockCurrentDocument();
            ObjectId retId;
            using (TransactionManager.StartTransaction())
            {
                Point3d ConsSysOriginPoint = new Point3d(0, 6000, 0);
                Point3d origin = new Point3d(471.48807782835036, 1237.1606050493497, 0.0);
                Vector3d xAxis = new Vector3d(1, 0, 0);
                Vector3d yAxis = new Vector3d(0, 1, 0);
                Plane plane = new Plane(origin, xAxis, yAxis);
                double dLength = 2000;
                double dWidth = 1000;
                Plate plate_0 = new Plate(plane, ConsSysOriginPoint, dLength, dWidth);
                plate_0.WriteToDb();
                retId = plate_0.GetObjectId();
                _idsToDel.Push(retId);
            }
            DocumentManager.UnlockCurrentDocument();

            return retId;
        }

        /// <summary>
        /// Follows the same lock, transaction and geometry pattern as the parameterless
        /// CreatePlate, but creates a Slab.
        /// </summary>
        public static ObjectId CreateSlab()
        {
            DocumentManager.LockCurrentDocument();
            ObjectId retId;
            using (TransactionManager.StartTransaction())
            {
                Point3d ConsSysOriginPoint = new Point3d(0, 6000, 0);
                Point3d origin = new Point3d(471.48807782835036, 1237.1606050493497, 0.0);
                Vector3d xAxis = new Vector3d(1, 0, 0);
                Vector3d yAxis = new Vector3d(0, 1, 0);
                Plane plane = new Plane(origin, xAxis, yAxis);
                double dLength = 2000;
                double dWidth = 1000;
                Slab slab = new Slab(plane, ConsSysOriginPoint, dLength, dWidth);
                slab.WriteToDb();
                retId = slab.GetObjectId();
                _idsToDel.Push(retId);
            }
            DocumentManager.UnlockCurrentDocument();

            return retId;
        }

        /// <summary>
        /// Uses the same pattern, but the plane origin is (500,1000,0) and the object is a Wall.
        /// </summary>
        public static ObjectId CreateWall()
        {
            DocumentManager.LockCurrentDocument();
            ObjectId retId;
            using (TransactionManager.StartTransaction())
            {
                Point3d ConsSysOriginPoint = new Point3d(0, 6000, 0);
                Point3d origin = new Point3d(500, 1000, 0.0);
                Vector3d xAxis = new Vector3d(1, 0, 0);
                Vector3d yAxis = new Vector3d(0, 1, 0);
                Plane plane = new Plane(origin, xAxis, yAxis);
                double dLength = 2000;
                double dWidth = 1000;
                Wall wall = new Wall(plane, ConsSysOriginPoint, dLength, dWidth);
                wall.WriteToDb();
                retId = wall.GetObjectId();
                _idsToDel.Push(retId);
            }
            DocumentManager.UnlockCurrentDocument();

            return retId;
        }

        /// <summary>
        /// Uses the same pattern and geometry as the parameterless CreatePlate, creating an
        /// isolated footing.
        /// </summary>
        public static ObjectId CreateIsolatedFooting()
        {
            DocumentManager.LockCurrentDocument();
            ObjectId retId;
            using (TransactionManager.StartTransaction())
            {
                Point3d ConsSysOriginPoint = new Point3d(0, 6000, 0);
                Point3d origin = new Point3d(471.48807782835036, 1237.1606050493497, 0.0);
                Vector3d xAxis = new Vector3d(1, 0, 0);
                Vector3d yAxis = new Vector3d(0, 1, 0);
                Plane plane = new Plane(origin, xAxis, yAxis);
                double dLength = 2000;
                double dWidth = 1000;
                FootingIsolated footing = new FootingIsolated(plane, ConsSysOriginPoint, dLength, dWidth);
                footing.WriteToDb();
                retId = footing.GetObjectId();
                _idsToDel.Push(retId);
            }
            DocumentManager.UnlockCurrentDocument();

            return retId;
        }

        /// <summary>
        /// Creates a 3000 long R500x800 concrete beam along X. It differs from CreateConcreteBeam
        /// only in setting Role to "Foundation" before the write.
        /// </summary>
        public static ObjectId CreateContinuousFooting()
        {
            DocumentManager.LockCurrentDocument();
            ObjectId retId;
            using (TransactionManager.StartTransaction())
            {
                ConcreteBeam beam = null;
                beam = new ConcreteBeam("R500x800", new Point3d(0, 0, 0), new Point3d(3000, 0, 0), new Vector3d(0, 0, 1.0));
                beam.Role = "Foundation";
                beam.WriteToDb();
                retId = beam.GetObjectId();
                _idsToDel.Push(retId);
            }
            DocumentManager.UnlockCurrentDocument();

            return retId;
        }

        /// <summary>
        /// Creates the same concrete beam as CreateContinuousFooting, but leaves Role unset.
        /// </summary>
        public static ObjectId CreateConcreteBeam()
        {
            DocumentManager.LockCurrentDocument();
            ObjectId retId;
            using (TransactionManager.StartTransaction())
            {
                ConcreteBeam beam = null;

                beam = new ConcreteBeam("R500x800", new Point3d(0, 0, 0), new Point3d(3000, 0, 0), new Vector3d(0, 0, 1.0));

                beam.WriteToDb();
                retId = beam.GetObjectId();
                _idsToDel.Push(retId);
            }
            DocumentManager.UnlockCurrentDocument();

            return retId;
        }

        /// <summary>
        /// Creates a bent concrete beam from the points (0,0,0), (3000,3000,0) and (6000,0,0) with
        /// Z as the vector, and Role set to "Foundation".
        /// </summary>
        public static ObjectId CreateConcreteBentBeam()
        {
            DocumentManager.LockCurrentDocument();
            ObjectId retId;
            using (TransactionManager.StartTransaction())
            {
                ConcreteBentBeam beam = null;

                beam = new ConcreteBentBeam("R500x800", Vector3d.kZAxis, new Point3d(0, 0, 0), new Point3d(3000, 3000, 0), new Point3d(6000, 0, 0));
                beam.Role = "Foundation";
                beam.WriteToDb();
                retId = beam.GetObjectId();
                _idsToDel.Push(retId);
            }
            DocumentManager.UnlockCurrentDocument();

            return retId;
        }

        /// <summary>
        /// The pattern creators below take no lock or transaction. Each one writes its object,
        /// queues the id and returns the live object.
        /// </summary>
        public static WeldPoint CreateWeldPattern(Point3d ptRef1, Vector3d vecX, Vector3d vecY)
        {
            WeldPoint newPattern = new WeldPoint(ptRef1, vecX, vecY);
            newPattern.WriteToDb();
            _idsToDel.Push(newPattern.GetObjectId());

            return newPattern;
        }

        public static FinitRectScrewBoltPattern CreateFinitRectScrewBoltPattern(Point3d ptRef1, Point3d ptRef2, Vector3d vecX, Vector3d vecY)
        {
            FinitRectScrewBoltPattern newPattern = new FinitRectScrewBoltPattern(ptRef1, ptRef2, vecX, vecY);
            newPattern.WriteToDb();
            _idsToDel.Push(newPattern.GetObjectId());

            return newPattern;
        }

        public static AnchorPattern CreateAnchorPattern(Point3d ptRef1, Point3d ptRef2, Vector3d vecX, Vector3d vecY)
        {
            AnchorPattern newPattern = new AnchorPattern(ptRef1, ptRef2, vecX, vecY);
            newPattern.WriteToDb();
            _idsToDel.Push(newPattern.GetObjectId());

            return newPattern;
        }

        /// <summary>
        /// Creates a plate of plateLength by plateWidth at the origin, then a straight beam at x =
        /// 500 running from y = 500 to y = 500 + beamLength. For example, a beamLength of 1000
        /// gives an end point of (500,1500,0). The returned list holds the plate id first and the
        /// beam id second.
        /// </summary>
        public static List<ObjectId> TestCreateBeamAndPlate(int plateLength, int plateWidth, int beamLength)
        {
            List<ObjectId> ids = new List<ObjectId>();

            #region Plate

            DocumentManager.LockCurrentDocument();
            using (TransactionManager.StartTransaction())
            {
                Plane pl = new Plane(Point3d.kOrigin, Vector3d.kXAxis, Vector3d.kYAxis);
                Plate ptmp = new Plate(pl, Point3d.kOrigin, plateLength, plateWidth);
                // The id comes from WriteToDb's return value. The Assert below fails the test if
                // that value is kNull.
                ObjectId id = ptmp.WriteToDb();

                Assert.IsTrue(id != ObjectId.kNull);
                _idsToDel.Push(id);
                ids.Add(id);

                Point3d p1 = new Point3d(500, 500, 0);
                Point3d p2 = new Point3d(500, p1.y + beamLength, 0);

                // Test straight beam
                StraightBeam straightBeam = new StraightBeam("HEA  DIN18800-1#@§@#HEA100",
                    p1, p2, Vector3d.kZAxis);
                ObjectId idBeam = straightBeam.WriteToDb();

                Assert.IsTrue(idBeam != ObjectId.kNull);
                _idsToDel.Push(idBeam);
                ids.Add(idBeam);
            }

            DocumentManager.UnlockCurrentDocument();

            #endregion

            return ids;
        }

        /// <summary>
        /// Builds the test drawing path from the directory of the current document's name. For
        /// example, "Work\Current.dwg" with model "Beams" opens "Work\TestModels\Beams.dwg".
        /// </summary>
        public static void OpenTestModel(string strModelName)
        {
            #region open and close model (remark out for AutoCAD plugins)

            string strCurrDWGName = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.CurrentDocument.Name;
            string sep = @"\";
            // If the name contains no backslash, LastIndexOf returns -1 and the Substring call
            // throws ArgumentOutOfRangeException.
            int iPos = strCurrDWGName.LastIndexOf(sep);
            string strCurrDWGDir = strCurrDWGName.Substring(0, iPos);

            string strTestDrawingName = strCurrDWGDir + @"\TestModels\" + strModelName + ".dwg";
            // The second argument false opens the drawing for writing rather than read-only.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Open(strTestDrawingName, false);
            #endregion
        }

        /// <summary>
        /// Closes the active document and discards any unsaved changes, including objects the
        /// helpers created in it.
        /// </summary>
        public static void CloseCurrentModel()
        {
            #region open and close model (remark out for AutoCAD plugins)
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.CurrentDocument.CloseAndDiscard();
            #endregion
        }

        #endregion

        #region Private members

        /// <summary>
        /// Records ids in creation order. Cleanup pops them, so the newest object is deleted first.
        /// </summary>
        private static Stack<ObjectId> _idsToDel = new Stack<ObjectId>();

        #endregion
    }
}
