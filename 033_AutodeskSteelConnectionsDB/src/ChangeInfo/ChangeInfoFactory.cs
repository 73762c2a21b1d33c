/*
 * Builds an empty change object of the given change type, which SetFrom can then fill from stored
 * bytes.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>An empty change of the type, for reading a stored one back (SetFrom).</summary>
  internal static class ChangeInfoFactory
  {
    /// <summary>
    /// Each case passes empty ids, null or empty names and identity values, so no real object is
    /// referenced until SetFrom has been called.
    /// </summary>
    internal static ChangeInfo_BasicChange Create(SteelElementChangeType changeType)
    {
      switch (changeType)
      {
        case SteelElementChangeType.kTransformBy:
          return new ChangeInfo_Transform(null, Autodesk.Revit.DB.Transform.Identity);
        case SteelElementChangeType.kPropChanged:
          return new ChangeInfo_PropertyChange(System.Guid.Empty, Autodesk.Revit.DB.ElementId.InvalidElementId, null);
        // Both joint types share the null locals, because their constructors take these arguments
        // by ref.
        case SteelElementChangeType.kCreateJoint:
        case SteelElementChangeType.kJointTypeOrInputChanged:
          Autodesk.AdvanceSteel.ConstructionTypes.IFiler filer = null;
          List<System.Tuple<System.Guid, Autodesk.AdvanceSteel.Geometry.Point3d>> inputs = null;
          List<ConnectionInputPoint> points = null;
          return changeType == SteelElementChangeType.kCreateJoint
            ? new ChangeInfo_CreateJoint(System.Guid.Empty, "", ref filer, ref inputs, null, ref points)
            : new ChangeInfo_JointTypeOrInputChange(System.Guid.Empty, "", ref inputs, null, ref filer, false, false, ref points);
        // Every other type becomes a basic change with an empty target set, because the base
        // constructor replaces a null set.
        default:
          return new ChangeInfo_BasicChange(changeType, null);
      }
    }
  }
}
