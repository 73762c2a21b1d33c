// Stand-in for the steel host's managed API: what a rule asks the user (object selections and points).
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public interface IUI
    {
        FilerObject[] SelectObjects(int promptId, ref eUIErrorCodes errorCode);

        FilerObject[] SelectObjects(eUIObjectToSelect what, ref eUIErrorCodes errorCode);

        /// <summary>Null when the user cancels.</summary>
        Point3d AcquirePoint(bool useBasePoint, Point3d basePoint, bool allowNone, bool useDashedLine, int promptId, ref eUIErrorCodes errorCode);
    }
}
