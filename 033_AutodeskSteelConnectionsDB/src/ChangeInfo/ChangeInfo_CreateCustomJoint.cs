using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>Makes the joint of a custom connection: the connection's template (by its family name and saved template) over its inputs.</summary>
  internal class ChangeInfo_CreateCustomJoint : ChangeInfo_CreateJoint
  {
    internal ChangeInfo_CreateCustomJoint(Guid uid, string familyName, string templateDb, ref List<Tuple<Guid, Point3d>> inputs, ref Point3d origin, ElementId connectionId)
      : this(SteelElementChangeType.kCreateCustomJoint, uid, familyName, templateDb, inputs, connectionId)
    {
    }

    protected ChangeInfo_CreateCustomJoint(SteelElementChangeType type, Guid uid, string familyName, string templateDb, List<Tuple<Guid, Point3d>> inputs, ElementId connectionId)
      : base(type, uid, familyName, null, inputs, connectionId)
    {
      TemplateDb = templateDb;
    }

    /// <summary>The saved template the custom connection is made from.</summary>
    internal string TemplateDb { get; }
  }
}
