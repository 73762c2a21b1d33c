/*
 * Extension entry point that wraps a Revit curve loop in its Dynamo helper, giving access to
 * GetSurface.
 */
using Autodesk.Revit.DB;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt.DB;

namespace DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt {
    public static class RvtElementsSuppsDynRvtApplier {
        public static CurveLoopRvtSuppsDynRvt SuppsDynRvt(this CurveLoop curveLoop) {
            return new CurveLoopRvtSuppsDynRvt(curveLoop);
        }
    }
}
