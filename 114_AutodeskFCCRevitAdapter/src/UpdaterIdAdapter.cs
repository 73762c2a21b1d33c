/*
 * Wraps a native Revit UpdaterId behind IUpdaterId so adapter code can recover it through
 * NativeId.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB;
using RADB = Autodesk.Revit.DB;

namespace Autodesk.FCC.RevitAdapter
{
    public class UpdaterIdAdapter : IUpdaterId
    {
        internal UpdaterId NativeId { get; }

        public UpdaterIdAdapter(UpdaterId nativeId)
        {
            NativeId = nativeId;
        }
    }
}
