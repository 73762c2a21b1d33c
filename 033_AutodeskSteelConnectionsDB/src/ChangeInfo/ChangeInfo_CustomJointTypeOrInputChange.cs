using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>A custom connection's type or input changed: its joint is made again from the template.</summary>
  internal class ChangeInfo_CustomJointTypeOrInputChange : ChangeInfo_CreateCustomJoint
  {
    internal ChangeInfo_CustomJointTypeOrInputChange(Guid uid, string familyName, string templateDb, ref List<Tuple<Guid, Point3d>> inputs, ref Point3d origin, ElementId connectionId)
      : base(SteelElementChangeType.kCustomJointTypeOrInputChanged, uid, familyName, templateDb, inputs, connectionId)
    {
    }
  }
}
