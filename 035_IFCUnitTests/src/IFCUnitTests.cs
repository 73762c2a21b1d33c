/*
 * Selects entities near a point, and ties a transaction and a lock on the current document to one
 * disposable scope. The transaction starts and the lock is taken in the constructor, and both are
 * released in Dispose.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.Runtime.CompilerServices;

using AcGeo = Autodesk.AutoCAD.Geometry;

namespace IFCUnitTests {
    internal static class Extensions {
        public static PromptSelectionResult SelectAtPoint(this Editor ed, AcGeo.Point3d ptSel) {
            // The window reaches 0.2 units each way in X and Y, so a point at (5,5,0) selects
            // anything crossing (4.8,4.8,0)–(5.2,5.2,0).
            AcGeo.Vector3d v = new AcGeo.Vector3d(0.2, 0.2, 0);
            return ed.SelectCrossingWindow(ptSel - v, ptSel + v);
        }
    }

    internal class LockDocumentForScope : System.IDisposable {
        bool isLocked = false;
        Autodesk.AdvanceSteel.CADLink.TransactionManagement.Transaction transaction = null;

        public LockDocumentForScope() {
            transaction = TransactionManager.StartTransaction();
            DocumentManager.LockCurrentDocument();
            isLocked = true;
        }

        public void Dispose() {
            // The flag makes any Dispose call after the first do nothing.
            if (isLocked) {
                transaction.Dispose();
                DocumentManager.UnlockCurrentDocument();
                isLocked = false;
            }
        }
    }
}
