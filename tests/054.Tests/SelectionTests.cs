/*
 * Drives single-object selection from a queued pick. AstUI holds picks in a queue that
 * GeneralHelpers.SelectSingleObject consumes. The weld is enqueued once, so only the first call
 * sees a pick and every later call finds the queue empty.
 */
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;
using Xunit;

namespace ASBaseLibrary.Tests
{
    public class SelectionTests
    {
        [Fact]
        public void PickOfAnotherClassIsRejectedAndNoPickIsACancel()
        {
            var model = new AstModel();
            var weld = model.Add(new WeldClass(eWeldType.kFilletWeld, 4, new DSCGEOMCOMLib.Point3dClass(), new DSCGEOMCOMLib.CS3dClass()));
            var ui = new AstUI();
            // Only one pick is queued. The first selection consumes it, so the two calls after it
            // meet an empty queue.
            ui.Picks.Enqueue(weld);
            var beams = eClassType.kBeamClass;
            IAstObject picked = null;

            // A weld offered where beams are asked for is refused with a COMException instead of
            // being returned through picked.
            var rejected = Assert.Throws<COMException>(() => GeneralHelpers.SelectSingleObject(ref ui, ref beams, ref picked, 83501));
            Assert.Equal(909994, rejected.ErrorCode);
            Assert.Equal("Selection rejected", rejected.Message);

            // With nothing left to pick, the call reads as a cancel. It throws by default, and
            // passing false as the last argument makes it return kUICancel instead.
            var cancelled = Assert.Throws<COMException>(() => GeneralHelpers.SelectSingleObject(ref ui, ref beams, ref picked, 83501));
            Assert.Equal(909999, cancelled.ErrorCode);
            Assert.Equal(eUIErrorCodes.kUICancel, GeneralHelpers.SelectSingleObject(ref ui, ref beams, ref picked, 83501, false));
        }
    }
}
