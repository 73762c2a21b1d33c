/*
 * Records a transform to apply to a set of steel objects and serializes it after the base fields.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnectionsDB.Utils;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>A move of steel objects by a transform (feet), run by ChangesFromRvtImpl.TransformByImpl.</summary>
  internal class ChangeInfo_Transform : ChangeInfo_BasicChange
  {
    internal ChangeInfo_Transform(HashSet<System.Guid> targets, Transform transform) : base(SteelElementChangeType.kTransformBy, targets)
    {
      Transform = transform;
    }

    internal Transform Transform { get; set; }

    internal override void SaveTo(MemoryStream ms)
    {
      base.SaveTo(ms);
      Transform.SaveTo(ms);
    }

    internal override void SetFrom(byte[] buff, ref int pos)
    {
      base.SetFrom(buff, ref pos);
      // Must mirror SaveTo: the base fields first, then the transform. The settable property lets
      // this replace the one given to the constructor.
      Transform = SteelModelUtilities.DeserializeTrf(buff, ref pos);
    }
  }
}
