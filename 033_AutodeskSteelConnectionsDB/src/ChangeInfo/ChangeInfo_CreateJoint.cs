/*
 * Makes a steel joint under the connection's unique id from a rule, parameters and input objects
 * with their pick points. Execute resolves the inputs, deletes any old object with the id, builds
 * the joint and warns when inputs are lost. SaveTo and SetFrom write and read the fields in the
 * same order after the base targets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnectionsDB.Utils;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Makes the steel joint of a structural connection: the connection's rule over its input steel objects (each with
  /// the point it is picked at) and parameters, under the connection's unique id.
  /// </summary>
  internal class ChangeInfo_CreateJoint : ChangeInfo_BasicChange
  {
    /// <summary>
    /// The inputPoints argument is not stored; the change type is fixed to kCreateJoint.
    /// </summary>
    internal ChangeInfo_CreateJoint(Guid uid, string rule, ref IFiler parameters, ref List<Tuple<Guid, Point3d>> inputs, ElementId connectionId, ref List<ConnectionInputPoint> inputPoints)
      : this(SteelElementChangeType.kCreateJoint, uid, rule, parameters, inputs, connectionId)
    {
    }

    /// <summary>
    /// The target set holds only uid; null arguments become an empty filer, an empty list and the
    /// invalid id, so SaveTo never meets a null.
    /// </summary>
    protected ChangeInfo_CreateJoint(SteelElementChangeType type, Guid uid, string rule, IFiler parameters, List<Tuple<Guid, Point3d>> inputs, ElementId connectionId)
      : base(type, new HashSet<Guid> { uid })
    {
      Rule = rule;
      Parameters = parameters ?? new Filer();
      Inputs = inputs ?? new List<Tuple<Guid, Point3d>>();
      ConnectionId = connectionId ?? ElementId.InvalidElementId;
    }

    internal string Rule { get; private set; }

    internal IFiler Parameters { get; private set; }

    internal List<Tuple<Guid, Point3d>> Inputs { get; private set; }

    internal ElementId ConnectionId { get; private set; }

    internal override string Description => $"{ChangeType} {Rule}";

    internal override bool Execute(Document doc)
    {
      // The only target is the joint's own id.
      Guid uid = TargetSteelElementIds.First();
      // Input ids with no steel object in the document are dropped here, and this drop is what the
      // count check below detects.
      var inputs = Inputs.Select(i => Tuple.Create(SteelModelManager.Instance.GetASObject(doc, i.Item1), i.Item2)).Where(i => i.Item1 != null).ToList();
      // Any existing object with the same id is deleted first, so the new joint replaces it
      // instead of duplicating it.
      SteelModelManager.Instance.GetASObject(doc, uid)?.DelFromDb();
      var joint = new UserAutoConstructionObject(Rule, inputs, Parameters, uid);
      if (joint.InputObjects.Count() < Inputs.Count)
        RvtExtWarnings.PostWarning(doc, ConnectionId, RvtExtWarnings.InvalidConnectionInputWarning, uid);
      // Returns true only when every stored input became an input of the joint.
      return joint.InputObjects.Count() == Inputs.Count;
    }

    internal override void SaveTo(MemoryStream ms)
    {
      base.SaveTo(ms);
      // A null rule is saved as an empty string; the length field counts UTF-16 bytes, so "Ab"
      // writes 4.
      byte[] rule = System.Text.Encoding.Unicode.GetBytes(Rule ?? "");
      ms.Write(BitConverter.GetBytes(rule.Length), 0, sizeof(int));
      ms.Write(rule, 0, rule.Length);
      Parameters.SaveTo(ms);
      ms.Write(BitConverter.GetBytes(Inputs.Count), 0, sizeof(int));
      foreach (var input in Inputs)
      {
        ms.Write(input.Item1.ToByteArray(), 0, 16);
        input.Item2.SaveTo(ms);
      }
      // The connection id is written as 8 bytes, matching the ToInt64 read in SetFrom.
      ms.Write(BitConverter.GetBytes(ConnectionId.Value), 0, sizeof(long));
    }

    /// <summary>
    /// Must read fields in exactly the order SaveTo writes them; pos ends just past this change's
    /// bytes.
    /// </summary>
    internal override void SetFrom(byte[] buff, ref int pos)
    {
      base.SetFrom(buff, ref pos);
      int len = BitConverter.ToInt32(buff, pos); pos += sizeof(int);
      Rule = System.Text.Encoding.Unicode.GetString(buff, pos, len); pos += len;
      Parameters = SteelModelUtilities.DeserializeFiler(buff, ref pos);
      int count = BitConverter.ToInt32(buff, pos); pos += sizeof(int);
      Inputs = new List<Tuple<Guid, Point3d>>();
      for (int i = 0; i < count; i++)
      {
        var uid = new Guid(new ReadOnlySpan<byte>(buff, pos, 16)); pos += 16;
        Inputs.Add(Tuple.Create(uid, SteelModelUtilities.DeserializePoint3d(buff, ref pos)));
      }
      ConnectionId = new ElementId(BitConverter.ToInt64(buff, pos)); pos += sizeof(long);
    }
  }
}
