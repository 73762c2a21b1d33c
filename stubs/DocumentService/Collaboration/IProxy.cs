// Stand-in for the CAD platform's cloud-collaboration layer: the callbacks a plug-in supplies.
using System.Collections.Generic;

namespace CollaborationInterop
{
    public abstract class IProxy
    {
        public abstract void WayPointReached(CollaborationUtils.AdpWaypoint wp);
        public abstract ErrorInfo GetErrorInfo(ReturnCode errorCode);
        public abstract List<string> GetReferenceFiles(Autodesk.AutoCAD.DatabaseServices.Database db);
    }
}
