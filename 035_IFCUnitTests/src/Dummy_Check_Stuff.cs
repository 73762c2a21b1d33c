/*
 * Builds a circular arc from three points at z = 100 and creates a bent beam along it with the
 * arc's normal. The beam's material is set, it is written to the database and it is rotated about
 * its X axis, all while the document is locked and a transaction is open.
 */
namespace IFCUnitTests
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using Autodesk.AdvanceSteel.CADLink.Database;
    using Autodesk.AdvanceSteel.Modelling;
    using Autodesk.AdvanceSteel.DocumentManagement;
    using Autodesk.AdvanceSteel.CADAccess;
    using Autodesk.AdvanceSteel.Geometry;

    [TestClass]
    public class Dummy_Check_Stuff
    {
        /// <summary>
        /// For debugging only
        /// </summary>
        [TestMethod]
        public void TestCurvedBeamWithRefVecCreation()
        {
            Point3d p_on_arc = new Point3d(50, 200,100);
            Vector3d n = null;

            Point3d p_end = new Point3d(1050, 200, 100);
            Point3d p_center = new Point3d(550, 700, 100);

            // All three points share z = 100, so the arc's normal is perpendicular to that plane.
            CircArc3d arc = new CircArc3d(p_on_arc, p_center, p_end);
            var v_ref_ver = arc.GetTangentVector(p_on_arc);
            v_ref_ver = v_ref_ver * -1; //camber(up) so this figures out "up"!
            n = arc.Normal;

            var angle = arc.IncludedAngle;
            // The lock is taken before the transaction starts and released only after the using
            // block has disposed it.
            DocumentManager.LockCurrentDocument();
            using (var transaction = TransactionManager.StartTransaction())
            {
                Beam bb = null;

                bb = new BentBeam("AISC 14.1 Angle equal#@§@#L3 1/2X3 1/2X1/4", n, p_on_arc, p_center, p_end);


                bb.Material = "ASTMA992";
                bb.WriteToDb();
                ObjectId idd = bb.GetObjectId();

                // The 27 rotation is applied after WriteToDb, while the transaction is still open.
                bb.SetXRotation(27);
            }
            DocumentManager.UnlockCurrentDocument();
        }
    }
}
