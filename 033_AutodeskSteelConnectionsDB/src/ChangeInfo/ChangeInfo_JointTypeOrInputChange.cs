using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>A connection's type or input changed: its joint is made again with the new rule, inputs and parameters.</summary>
  internal class ChangeInfo_JointTypeOrInputChange : ChangeInfo_CreateJoint
  {
    internal ChangeInfo_JointTypeOrInputChange(Guid uid, string rule, ref List<Tuple<Guid, Point3d>> inputs, ElementId connectionId, ref IFiler parameters,
      bool typeChanged, bool overrideTypeParams, ref List<ConnectionInputPoint> inputPoints)
      : base(SteelElementChangeType.kJointTypeOrInputChanged, uid, rule, parameters, inputs, connectionId)
    {
      TypeChanged = typeChanged;
    }

    internal bool TypeChanged { get; }
  }
}
